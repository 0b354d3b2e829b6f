/*
 * Measures the time since the configured weapon type last fired, as NowTime minus
 * GetLastTimeShotWeaponType(weapon), and matches inside the inclusive minTime to maxTime window.
 * The defaults are the full int range and an empty weapon string.
 */
using Aftermath.Client.GamePlay.Hints.Interfaces;

namespace Aftermath.Client.GamePlay.Hints.Conditions.DisappearanceConditions
{
    [Condition(WEAPON_TYPE, int.MinValue, int.MaxValue, "")]
    public class AfterTimeShotWeaponTypeCondition : BaseCondition
    {
        private const string WEAPON_TYPE = "TimeShowWeaponType";

        private readonly int _minTime;
        private readonly int _maxTime;
        private readonly string _weapon;

        public AfterTimeShotWeaponTypeCondition(int minTime, int maxTime, string weapon)
        {
            _minTime = minTime;
            _maxTime = maxTime;
            _weapon = weapon;
        }

        protected override bool CheckOnCompleted(IHintContext context)
        {
            var shotTime = context.NowTime - context.DisappearanceHintsStateModel.GetLastTimeShotWeaponType(_weapon);
            // With min 0 and max 2 and a shot at 90, it matches for NowTime 90 through 92.
            return shotTime >= _minTime && shotTime <= _maxTime;
        }
    }
}
