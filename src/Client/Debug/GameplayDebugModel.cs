/*
 * A shared flag for whether gameplay charts are on.
 */
namespace Aftermath.Client.Debug
{
	public sealed class GameplayDebugModel
	{
		/// <summary>
		/// Written by GameplayCheats and read every tick by GameplayDebugWindow through its Model.
		/// </summary>
		public bool ChartsEnabled;
	}
}
