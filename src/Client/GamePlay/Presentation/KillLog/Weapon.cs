/*
 * Weapon damage source: the "body" view model id plus the item instance's rarity, level, power and
 * perks.
 */
using Aftermath.Common.WorldState.Weapons;

namespace Aftermath.Client.GamePlay.Presentation.KillLog
{
    public sealed class Weapon : DamageSource
    {
        public string ViewId;
        public string Rarity;
        public int Level;
        public int Power;
        public ItemPerks Perks;
    }
}
