using AvatarsPresentation = Aftermath.Client.GamePlay.Presentation.AvatarsPresentation;

namespace Aftermath.Client.Models
{
    /// <summary>
    /// Active effect state: stacks, timing and finish factor.
    /// </summary>
    public sealed class EffectInfo
    {
		public AvatarsPresentation.EffectTypes Type;
		public float FactorToFinish;
		public int CountStacks;
		public int StartTime;
		public int FinishTime;
		public uint EffectId;
	}
}
