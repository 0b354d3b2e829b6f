/*
 * Grenade checks against played games: with a threshold of 5, six games is available but not
 * unlocked, and five is both.
 */
namespace Aftermath.Client.Models.Extensions
{
    public static class SessionModelExtensions
    {
		public static bool IsGrenadesAvailable(this SessionModel model)
		{
			return model.PlayedGames >= model.GamesToUnlockGrenade;
		}

		public static bool IsGrenadesUnlocked(this SessionModel model)
		{
			return model.PlayedGames == model.GamesToUnlockGrenade;
		}
	}
}
