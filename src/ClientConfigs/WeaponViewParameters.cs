/*
 * Per-weapon view settings: camera parameters, a powershot colour gradient over time, the
 * animation type, the reload sound event and four aiming-feature toggles. The read-only property
 * turns the toggles into WeaponAimingFeature flags, so the inspector edits plain bools while other
 * code reads a single flag value.
 */
using System;
using UnityEngine;

namespace Aftermath.ClientConfigs
{
    [Serializable]
    public sealed class WeaponViewParameters
    {
        public string Id;
        public CameraParameters CameraParameters;
        public Gradient PowershotColorOverTime = new Gradient();
        public WeaponAnimationType AnimationType;
        public bool Flashlight;
        public bool Laser;
        public bool CentralLine;
        public bool SideLines;

        [FMODUnity.EventRef]
        public string ReloadSound;

        /// <summary>
        /// Builds the flags anew on each read: Laser plus SideLines gives Laser | SideLines, and no
        /// toggles gives None.
        /// </summary>
        public WeaponAimingFeature WeaponAimingFeature
        {
            get
            {
                var feature = WeaponAimingFeature.None;
                if (Flashlight) feature |= WeaponAimingFeature.Flashlight;
                if (Laser) feature |= WeaponAimingFeature.Laser;
                if (CentralLine) feature |= WeaponAimingFeature.CentralLine;
                if (SideLines) feature |= WeaponAimingFeature.SideLines;
                return feature;
            }
        }
    }
}
