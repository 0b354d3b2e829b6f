using Aftermath.Common.WorldState;
using UnityEngine;

namespace Aftermath.Client.GamePlay.Presentation.Utilities
{
    public static class ChangeWeaponExt
    {
        /// <summary>
        /// Share of a weapon change done at the given tick: the old weapon's holstering
        /// (HideWeaponDuration) and then the new one's unholstering (ShowWeaponDuration) fill the
        /// bar from 0 to 1. A FinishTime of zero is a step that has just begun.
        /// </summary>
        public static float GetProgress(this ChangeWeapon change, int time)
        {
            var hideTicks = change.From.WeaponStats.HideWeaponDuration * InitParameters.TICK_RATE;
            var showTicks = change.To.WeaponStats.ShowWeaponDuration * InitParameters.TICK_RATE;
            var totalTicks = hideTicks + showTicks;
            if (totalTicks <= 0f)
            {
                return 1f;
            }

            float elapsed;
            var holstering = change.From.WeaponHolstering;
            var unholstering = change.To.WeaponUnholstering;
            if (holstering != null)
            {
                elapsed = holstering.FinishTime == 0 ? 0f : hideTicks - (holstering.FinishTime - time);
            }
            else if (unholstering != null)
            {
                elapsed = hideTicks + (unholstering.FinishTime == 0 ? 0f : showTicks - (unholstering.FinishTime - time));
            }
            else
            {
                elapsed = totalTicks;
            }

            return Mathf.Clamp01(elapsed / totalTicks);
        }
    }
}
