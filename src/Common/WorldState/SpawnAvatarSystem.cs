/*
 * Turns each entity marked with SpawnAvatar into a playable character. Execute adds the gameplay
 * components and an invincibility end tick, then creates one modifier entity for each class entry
 * that matches the client's class name and level. EquipItems then scans every rule-book item
 * instance owned by the character and routes it through SlotToEquipMethod by its slot name. Weapon
 * slots get their own entity, created with the item instance id, plus a score entity under the
 * same id. Armour and melee slots only apply character modifiers.
 */
using System;
using System.Collections.Generic;
using Aftermath.Common.ECS;
using Aftermath.Common.RuleBook;
using Aftermath.Common.WorldState.Weapons;

namespace Aftermath.Common.WorldState
{
    public sealed class SpawnAvatarSystem : ExecutableSystem
    {
        /// <summary>
        /// Maps an item type's slot name to the routine that equips it. EquipToSlot skips any slot
        /// name not listed here, so those items are never equipped.
        /// </summary>
        private static readonly Dictionary<string, Action<GameState, Entity, uint>> SlotToEquipMethod =
            new Dictionary<string, Action<GameState, Entity, uint>>
            {
                {"primary_weapon", EquipPrimaryWeapon},
                {"secondary_weapon", EquipSecondaryWeapon},
                {"melee_weapon", EquipIrremovableItem},
                {"helmet", EquipIrremovableItem},
                {"gauntlets", EquipIrremovableItem},
                {"vest", EquipIrremovableItem},
                {"boots", EquipIrremovableItem},
                {"default_weapon", EquipDefaultWeapon}
            };

        public override void Execute(GameState gs)
        {
            // CountdownSeconds is scaled by 30 to give a tick count comparable to gs.Time, the
            // same scale used below for SpawnInvincibilitySeconds.
            var respawnTime = gs.RuleBook.MatchConfig[1].CountdownSeconds * 30;
            // True while the match countdown is still running. Characters spawned then stay
            // invincible until the countdown ends, not for the usual spawn window.
            bool respawn = gs.Time < respawnTime;
            foreach (uint id in gs.WorldState.SpawnAvatar.ComponentIds)
            {
                var characterConfig = gs.RuleBook.CharacterConfig[1];
                Entity e = gs.WorldState[id];
                uint itemDefId = id;
                var playersClientDetails = gs.RuleBook[itemDefId].Client;

                e.AddMovement();
                e.AddPickuper();
                e.AddAssistedAimingUser();
                e.AddGrenadeCooldown();
                // The client's team id is cast straight to a HostilityLayer value, so team ids and
                // layer values must line up.
                e.AddHostilityGroup((HostilityLayer) (int) playersClientDetails.Team.Id);
                e.AddCharacterStats();
                e.AddBeaconInvader(playersClientDetails.Team.Id);
                e.AddHealable();
                // The argument is an end tick. Example: with a 5 s countdown, respawnTime is 150,
                // so a spawn at tick 40 stays invincible until 150. At tick 200, with 3 s of spawn
                // invincibility, it lasts until 290.
                e.AddInvincibility(respawn
                    ? respawnTime
                    : gs.Time + characterConfig.SpawnInvincibilitySeconds * 30);
                e.AddLastDamageDirection(Volatile.Vector2.zero);
                var className = playersClientDetails.ClassName;
                var classLevel = playersClientDetails.Level;
                // Both name and level must match. Each matching class entry gets its own new
                // entity that carries the modifier, and none is created if nothing matches.
                foreach (var classConfig in gs.RuleBook.Class)
                {
                    if (classConfig.Value.Name != className) continue;
                    if (classConfig.Value.Level != classLevel) continue;
                    gs.WorldState.CreateEntity().AddActiveCharacterModifier(e, classConfig.Key);
                }

                // Added before EquipItems so the character already has a weapon-slot selection
                // when weapons are attached to it.
                e.AddSelectedWeaponSlot();
                EquipItems(gs, e);
            }
        }

        private static void EquipPrimaryWeapon(GameState gs, Entity character, uint itemInstanceId)
        {
            EquipWeapon(gs, character, itemInstanceId, WeaponSlot.Primary);
        }

        private static void EquipSecondaryWeapon(GameState gs, Entity character, uint itemInstanceId)
        {
            EquipWeapon(gs, character, itemInstanceId, WeaponSlot.Secondary);
        }

        private static void EquipDefaultWeapon(GameState gs, Entity character, uint itemInstanceId)
        {
            EquipWeapon(gs, character, itemInstanceId, WeaponSlot.Default);
        }

        /// <summary>
        /// The weapon entity reuses the item instance id, so the same id addresses the weapon in
        /// WorldState and its usage record in gs.Score. It starts holstered.
        /// </summary>
        private static void EquipWeapon(GameState gs, Entity character, uint itemInstanceId, WeaponSlot weaponSlot)
        {
            var newItem = gs.WorldState.CreateEntity(itemInstanceId);
            newItem.AddWeaponHolstered();
            EquipWeapon(gs, character, newItem, weaponSlot, itemInstanceId);
        }

        private static void EquipWeapon(GameState gs, Entity character, Entity equippedItemEntity, WeaponSlot slot,
            uint itemInstanceId)
        {
            // WeaponCustomisation added here is later consumed by WeaponCustomisationSystem, which
            // sets up powershot or charge state from the stats.
            equippedItemEntity.AddWeapon(character, slot, itemInstanceId);
            equippedItemEntity.AddWeaponStats();
            equippedItemEntity.AddWeaponCustomisation();
            ItemModifiers.AddActiveWeaponModifiers(gs, itemInstanceId, equippedItemEntity);
            var score = gs.Score.CreateEntity(itemInstanceId);
            score.AddWeaponUsage();
        }

        /// <summary>
        /// Helmet, vest and similar slots create no entity. They only attach character modifiers
        /// for the item, passing null as the last argument.
        /// </summary>
        private static void EquipIrremovableItem(GameState gs, Entity character, uint itemInstanceId)
        {
            ItemModifiers.AddActiveCharacterModifiers(gs, character, itemInstanceId, null);
        }

        private static void EquipToSlot(GameState gs, Entity character, uint itemInstanceId)
        {
            var itemInstance = gs.RuleBook.ItemInstance[itemInstanceId];
            string itemSlot = itemInstance.ItemType.ItemType.SlotName;

            if (SlotToEquipMethod.ContainsKey(itemSlot))
                SlotToEquipMethod[itemSlot](gs, character, itemInstanceId);
        }

        /// <summary>
        /// Walks the whole ItemInstance table for every spawned character and keeps only the items
        /// whose owner id equals this character's id.
        /// </summary>
        private static void EquipItems(GameState gs, Entity character)
        {
            foreach (var itemInstance in gs.RuleBook.ItemInstance)
            {
                if (itemInstance.Value.Owner.Id != character.Id) continue;
                EquipToSlot(gs, character, itemInstance.Key);
            }
        }
    }
}
