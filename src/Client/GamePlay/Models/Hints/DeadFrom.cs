/*
 * Causes of death tracked for hints, plus HintHelper constants: int.MaxValue for NanTime, 0 for
 * NanObject and ZeroTime.
 */
namespace Aftermath.Client.GamePlay.Models.Hints
{
    public enum DeadFrom
    {
        None,
        Barrel,
        Grenade,
        EnemyFire
    }

    public static class HintHelper
    {
        public const int NanTime = int.MaxValue;
        public const uint NanObject = 0;
        public const int ZeroTime = 0;
    }
}
