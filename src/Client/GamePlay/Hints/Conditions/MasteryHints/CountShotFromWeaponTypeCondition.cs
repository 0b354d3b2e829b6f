/*
 * Matches once GetShotFromWeaponType for the configured weapon string reaches at least the
 * configured count. The defaults are int.MinValue and an empty weapon string, listed in
 * constructor order.
 */
using Aftermath.Client.GamePlay.Hints.Interfaces;

namespace Aftermath.Client.GamePlay.Hints.Conditions.MasteryHints
{
    [Condition(COUNT_WEAPON_SHOTS, int.MinValue, "")]
    public class CountShotFromWeaponTypeCondition : BaseCondition
    {
        private const string COUNT_WEAPON_SHOTS = "CountShotFromWeaponType";

        private readonly int _count;
        private readonly string _weapon;

        public CountShotFromWeaponTypeCondition(int count, string weapon)
        {
            _count = count;
            _weapon = weapon;
        }

        protected override bool CheckOnCompleted(IHintContext context)
        {
            return context.MasteryHintsStateModel.GetShotFromWeaponType(_weapon) >= _count;
        }
    }
}
