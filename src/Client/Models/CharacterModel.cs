/*
 * Holds one character, five equipped items and its animation context; SetItem fills the items by
 * slot.
 */
using Aftermath.Client.GamePlay.Views;

namespace Aftermath.Client.Models
{
    public sealed class CharacterModel
    {
        public Character Character;

        public Item Weapon, Helmet, Gauntlets, Vest, Boots;

        public CharacterAnimationContext AnimationContext;
    }
}
