/*
 * Matches when the WeaponType of the appearance state's NowWithWeapon equals the configured weapon
 * string. The comparison uses C# ordinal string equality, so case matters. The default is an empty
 * string.
 */
using Aftermath.Client.GamePlay.Hints.Interfaces;

namespace Aftermath.Client.GamePlay.Hints.Conditions.AppearanceConditions
{
    [Condition(PLAYER_SELECTED_WEAPON, "")]
    public class PlayerSelectedWeaponCondition : BaseCondition
    {
        private const string PLAYER_SELECTED_WEAPON = "PlayerSelectedWeapon";

        private readonly string _weapon;

        public PlayerSelectedWeaponCondition(string weapon)
        {
            _weapon = weapon;
        }

        protected override bool CheckOnCompleted(IHintContext context)
        {
            return context.AppearanceHintsStateModel.NowWithWeapon.WeaponType == _weapon;
        }
    }
}
