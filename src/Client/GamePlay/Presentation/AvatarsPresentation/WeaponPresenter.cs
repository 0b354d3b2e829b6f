/*
 * Fills the weapon panel for the local player's avatar. Each update resets the three slot models
 * (default, primary, secondary), scans the weapon components owned by the avatar, maps each to a
 * slot by its item type's slot name, and copies ammo, clip size, reload, charge and active state
 * into that slot's model. It then decides whether the default weapon is hidden from the other two
 * slots' ammo and pushes the whole WeaponsInfo to the panel. The list and the dictionary hold the
 * same three model objects, so writes through either reach the panel.
 */
using Aftermath.Common.RuleBook;
using UnityEngine;
using Aftermath.Client.GamePlay.Core;
using Aftermath.Client.GamePlay.Models;
using Aftermath.Client.GamePlay.Presentation.Utilities;
using Aftermath.Client.GamePlay.Presentation.ViewModels;
using Aftermath.Client.GamePlay.Providers;
using Aftermath.Client.GamePlay.Views;
using Aftermath.Client.Models;
using Aftermath.Common;
using Aftermath.Common.WorldState;
using System.Collections.Generic;
using Entity = Aftermath.Common.WorldState.Entity;
using WeaponLowered = Aftermath.Common.WorldState.WeaponLowered;
using WeaponLowering = Aftermath.Common.WorldState.WeaponLowering;

namespace Aftermath.Client.GamePlay.Presentation.AvatarsPresentation
{

    public sealed class WeaponPresenter : IComponentPresenter
    {
        /// <summary>
        /// These keys are matched against ItemType.SlotName; an owned weapon whose slot name is
        /// none of the three is skipped.
        /// </summary>
        private const string DEFAULT_WEAPON_SLOT = "default_weapon";
        private const string PRIMARY_WEAPON_SLOT = "primary_weapon";
        private const string SECONDARY_WEAPON_SLOT = "secondary_weapon";

        private readonly IPlayerAvatarIdService _avatarIdProvider;
        /// <summary>
        /// Slot-name lookup for the models; _weaponInfo below holds the same three models for the
        /// reset loop.
        /// </summary>
        private readonly Dictionary<string, WeaponModel> _slotToWeaponInfo = new Dictionary<string, WeaponModel>();
        private readonly List<WeaponModel> _weaponInfo = new List<WeaponModel>();
        private readonly WeaponsInfo _weaponsInfo;
        private readonly WeaponPanel _weaponPanel;

        public WeaponPresenter(WeaponsInfo info, IPlayerAvatarIdService avatarIdProvider, WeaponPanel weaponPanel)
        {
            _avatarIdProvider = avatarIdProvider;
            _weaponsInfo = info;
            _weaponPanel = weaponPanel;

            _weaponInfo.Add(info.DefaultWeapon);
            _weaponInfo.Add(info.PrimaryWeapon);
            _weaponInfo.Add(info.SecondaryWeapon);

            _slotToWeaponInfo.Add(DEFAULT_WEAPON_SLOT, info.DefaultWeapon);
            _slotToWeaponInfo.Add(PRIMARY_WEAPON_SLOT, info.PrimaryWeapon);
            _slotToWeaponInfo.Add(SECONDARY_WEAPON_SLOT, info.SecondaryWeapon);
        }

        public void InitComponent(ProcessedGameStateData gs, uint id, IEntityView view) { }

        public void UpdateComponent(ProcessedGameStateData stateData, uint id, IEntityView view)
        {
            uint avatarId = _avatarIdProvider.Get();
            if (id != avatarId)
            {
                return;
            }

            // Active flag, reload progress and ammo counts are reset before the scan, so a slot
            // whose weapon is gone is no longer shown as active, reloading or holding ammo. Its
            // other fields keep their last values.
            for (int i = 0; i < _weaponInfo.Count; i++)
            {
                ClearWeaponInfo(_weaponInfo[i]);
            }

            GameState gs = stateData.ProcessedState;

            foreach (var weaponPair in gs.WorldState.Weapon)
            {
                Weapon weaponComponent = weaponPair.Value;
                if (weaponComponent.Owner.Id != id)
                {
                    continue;
                }

                ItemInstance itemInstance = gs.RuleBook.ItemInstance[weaponPair.Key];
                ItemType itemType = itemInstance.ItemType.ItemType;
                string slotName = itemType.SlotName;

                // If two owned weapons map to the same slot, the values written for the one
                // enumerated later replace those of the earlier one.
                if (_slotToWeaponInfo.TryGetValue(slotName, out WeaponModel weaponModel))
                {
                    try
                    {
                        uint weaponId = weaponPair.Key;
                        string weaponIconId = null;

                        // The icon is the Model of a "body" view component belonging to this
                        // weapon; the loop does not stop at a match, so the last matching
                        // component wins, and the icon stays null if there is none.
                        foreach (var component in gs.RuleBook.ItemViewComponent.ComponentValues)
                        {
                            if (component.ItemInstance.Id == weaponId && component.Name == "body")
                            {
                                weaponIconId = component.Model;
                            }
                        }
                        SetWeaponInfo(weaponModel, weaponIconId, weaponPair.Value, weaponPair.Key, gs);
                    }
                    catch (System.Exception)
                    {
                    }
                }
            }

            // Each flag is true when that slot has no ammo at all, neither in the clip nor in
            // reserve.
            bool histyHideenState = _weaponsInfo.PrimaryWeapon.AmmoInClip == 0 && _weaponsInfo.PrimaryWeapon.AmmoInReserve == 0;
            bool secondaryHideenState = _weaponsInfo.SecondaryWeapon.AmmoInClip == 0 && _weaponsInfo.SecondaryWeapon.AmmoInReserve == 0;
            // The default weapon is hidden while either the primary or the secondary slot still
            // has ammo: primary 0/0 and secondary 5/0 make secondaryHideenState false, so IsHiden
            // is true; it is shown only when both are 0/0.
            _weaponsInfo.DefaultWeapon.IsHiden = !histyHideenState || !secondaryHideenState;

            _weaponPanel.UpdateModel(_weaponsInfo);
        }

        /// <summary>
        /// Copies one weapon's state into its slot model. Ammo, stats, reloading, lowering and
        /// lowered components are all read by the weapon id; with no reloading component the reload
        /// progress is 0.
        /// </summary>
        private void SetWeaponInfo(WeaponModel model, string iconId, Weapon weapon, uint weaponId, GameState gs)
        {
            model.WeaponIconId = iconId;

            WeaponAmmo ammo = gs.WorldState.WeaponAmmo[weaponId];
            model.AmmoInClip = ammo.AmmoInClip;
            model.AmmoInReserve = ammo.AmmoInReserve;

            WeaponStats stats = gs.WorldState.WeaponStats[weaponId];
            model.ClipSize = stats.ClipSize;

            WeaponReloading reloading = gs.WorldState.WeaponReloading[weaponId];
            model.ReloadProgress = reloading != null ? reloading.GetReloadProgress(gs.Time, stats.ReloadTime) : 0;

            WeaponLowering lowering = gs.WorldState.WeaponLowering[weaponId];
            WeaponLowered lowered = gs.WorldState.WeaponLowered[weaponId];

            Entity owner = weapon.Owner;
            model.IsDefault = weapon.Slot == WeaponSlot.Default;

            ChangeVisibility(model, weaponId, lowering, lowered, owner);

            // Powershot, DamageCharge and DamageProgress are written only when one of the two
            // features is enabled, and DamageProgress only when a charge-progress component
            // exists; otherwise the model keeps values from an earlier update, since
            // ClearWeaponInfo does not touch them.
            if (stats.PowershotEnabled || stats.ChargeEnabled)
            {
                model.Powershot  = stats.PowershotEnabled;
                model.DamageCharge = stats.ChargeEnabled;
                ClientWeaponChargeProgress damageProgress = gs.WorldState.ClientWeaponChargeProgress[weaponId];
                if (damageProgress != null)
                {
                    model.DamageProgress = damageProgress.Progress;
                }
                
            }
        }

        /// <summary>
        /// Called on all three models before the scan; SetWeaponInfo then overwrites these fields
        /// for each slot that still has a weapon.
        /// </summary>
        private static void ClearWeaponInfo(WeaponModel model)
        {
            model.IsActive = false;
            model.ReloadProgress = 0f;
            model.AmmoInClip = 0;
            model.AmmoInReserve = 0;
        }

        /// <summary>
        /// Sets IsActive in priority order: a lowering or lowered weapon is inactive; while the
        /// owner has a pending ChangeWeapon, only its target is active; otherwise the owner's
        /// current weapon is active. Example: weapon 7 is current but ChangeWeapon targets 9, so 7
        /// reads inactive and 9 active before the switch completes.
        /// </summary>
        private void ChangeVisibility(WeaponModel model, uint weaponId, WeaponLowering lowering, WeaponLowered lowered, Entity owner)
        {
            if (lowering != null || lowered != null)
            {
                model.IsActive = false;
                return;
            }

            ChangeWeapon avatarChangeWeapon = owner.ChangeWeapon;
            uint newWeaponId = 0;
            if (avatarChangeWeapon != null)
            {
                newWeaponId = avatarChangeWeapon.To.Id;
            }

            if (avatarChangeWeapon != null && newWeaponId == weaponId)
            {
                model.IsActive = true;
                return;
            }

            if (avatarChangeWeapon != null && newWeaponId != weaponId)
            {
                model.IsActive = false;
                return;
            }

            if (owner.CurrentWeapon.Weapon.Id == weaponId)
            {
                model.IsActive = true;
                return;
            }

            model.IsActive = false;
        }
    }
}
