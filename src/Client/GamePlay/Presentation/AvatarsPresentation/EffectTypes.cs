/*
 * Kinds of effects shown on avatars, also used as keys for the avatar effects pool.
 */
using System;

namespace Aftermath.Client.GamePlay.Presentation.AvatarsPresentation
{
    [Serializable]
    public enum EffectTypes
    {
        Heal,
        SlowingEffect,
        Burning,
        WeaponPowershotCharge
    }
}
