/*
 * Shared values read by shot mutators; the target may be left unset.
 */
using UnityEngine;

namespace Aftermath.Client.Views.Effects
{
    public class ShotEffectParameters
    {
        public Transform Target;
    }
}
