/*
 * Tuning numbers for the utility AI: float weights for the options and int counts for including
 * self, enemies and allies.
 */
namespace Aftermath.Common.WorldState.AI {
    public static class AiOptionsConstants
    {
        /// <summary>
        /// A weight of 1 is the largest here; the drop, ignore and select weights below are lower,
        /// with SelectAvatarWeight at 0.05 the smallest.
        /// </summary>
        public const float DoNothingWeight = 1;
        public const float DropTargetWeight = 1;
        public const float ChooseTargetWeight = 1;
        public const float DropMoveInputWeight = 0.9f;
        public const float PickPathWeight = 1;
        public const float MoveInputWeight = 1;
        public const float DropShootTargetWeight = 0.2f;
        public const float IgnoreShootTargetWeight = 0.15f;
        public const float SelectBarrelWeight = 0.1f;
        public const float SelectAvatarWeight = 0.05f;
        public const float ThrowGrenadeWeight = 1f;

        public const float DropShootInputWeight = 0.9f;
        public const float ShootInputWeight = 0.8f;

        public const int IncludeSelf = 1;
        public const int ExcludeSelf = 0;

        public const int OneEnemy = 1;
        public const int TwoEnemies = 2;
        public const int ThreeEnemies = 3;

        /// <summary>
        /// Ally counts start at 0, while the enemy counts above start at 1.
        /// </summary>
        public const int NoAlly = 0;
        public const int OneAlly = 1;
        public const int TwoAllies = 2;
    }
}
