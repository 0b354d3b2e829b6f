using Aftermath.Common.WorldState;
using UnityEngine;

namespace Aftermath.Client.GamePlay.Presentation.Utilities
{
    public static class WeaponReloadingExt
    {
        /// <summary>
        /// Share of the reload done at the given tick: 0 when it has just started, 1 at FinishTime.
        /// </summary>
        public static float GetReloadProgress(this WeaponReloading reloading, int time, float reloadTimeSeconds)
        {
            var totalTicks = reloadTimeSeconds * InitParameters.TICK_RATE;
            if (totalTicks <= 0f)
            {
                return 1f;
            }

            return Mathf.Clamp01(1f - (reloading.FinishTime - time) / totalTicks);
        }
    }
}
