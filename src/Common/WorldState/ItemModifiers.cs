using Aftermath.Common.Extensions;

namespace Aftermath.Common.WorldState
{
    public static class ItemModifiers
    {
        public static void AddActiveWeaponModifiers(GameState gs, uint itemInstanceId, Entity equippedItemEntity)
        {
            // Add ActiveModifier to the item instance
            if (gs.RuleBook.WeaponModifier[itemInstanceId] != null)
            {
                var entity = gs.WorldState.CreateEntity(itemInstanceId);
                entity.AddActiveWeaponModifier(equippedItemEntity, itemInstanceId);
            }

            // Add ActiveModifier to the item in equipped item
            var itemTypeId = gs.RuleBook.ItemInstance[itemInstanceId].ItemType.Id;
            if (gs.RuleBook.WeaponModifier[itemTypeId] != null)
            {
                equippedItemEntity.AddActiveWeaponModifier(equippedItemEntity, itemTypeId);
            }
        }

        public static void AddActiveCharacterModifiers(GameState gs, Entity character, uint itemInstanceId, Entity equippedItemEntity)
        {
            // Add ActiveModifier to the item instance
            if (gs.RuleBook.CharacterModifier[itemInstanceId] != null)
            {
                var entity = gs.WorldState.CreateEntity(itemInstanceId);
                entity.AddActiveCharacterModifier(character, itemInstanceId);
            }

            // Add ActiveModifier to the item in equipped item
            var itemTypeId = gs.RuleBook.ItemInstance[itemInstanceId].ItemType.Id;
            if (gs.RuleBook.CharacterModifier[itemTypeId] != null)
            {
                // With no equipped entity, a new one is created to hold the type modifier.
                equippedItemEntity ??= gs.WorldState.CreateEntity();
                equippedItemEntity.AddActiveCharacterModifier(character, itemTypeId);
            }
        }

        public static void DelActiveCharacterModifiers(GameState gs, Entity character, uint itemInstanceId, Entity equippedItemEntity)
        {
            // Delete ActiveModifier from the Item Instance
            var entity = gs.WorldState.CreateEntity(itemInstanceId);
            entity.DelActiveCharacterModifier();

            // Delete ActiveModifier from the Equipped Item
            equippedItemEntity.DelActiveCharacterModifier();
        }
    }
}
