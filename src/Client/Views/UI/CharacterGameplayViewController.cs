/*
 * Gameplay-side character view that swaps weapons and armor pieces. Assigning WeaponScheme builds
 * or reuses a weapon view, refreshes material caches and then raises OnWeaponSchemeChanged. Each
 * armor setter replaces its piece and refreshes materials the same way. A built weapon view is
 * cached per scheme and only deactivated when replaced, so switching back reuses it. New weapons
 * and equipment are registered with the active rendering pipeline as masked sources in the
 * behind-the-wall weapon color, and removed equipment is unregistered.
 */
using System;
using System.Collections.Generic;
using Aftermath.Client.Core.Utilities;
using Aftermath.Client.Views.UI.Components.Weapons;
using Assets.Aftermath.Code.Graphics;
using UnityEngine;

namespace Aftermath.Client.Views.UI
{
    public sealed class CharacterGameplayViewController : BaseCharacterViewController
    {
        private WeaponScheme _weaponScheme;
        private MaterialVariants _materialVariants;
        /// <summary>
        /// Keyed by WeaponScheme instance. WeaponScheme does not override equality, so two schemes
        /// with identical contents get separate views. Cached views stay in memory for the
        /// controller's lifetime.
        /// </summary>
        private readonly Dictionary<WeaponScheme, WeaponView> _weaponViewsCache = new Dictionary<WeaponScheme, WeaponView>();

        public event Action OnWeaponSchemeChanged;

        public WeaponScheme WeaponScheme
        {
            get
            {
                return _weaponScheme;
            }
            set
            {
                // Assigning the same instance does nothing and raises no event. A different
                // instance with identical contents still triggers a full swap.
                if (ReferenceEquals(_weaponScheme,value))
                {
                    return;
                }

                _weaponScheme = value;
                SetWeapon(_weaponScheme);
                UpdateMaterials();
                OnWeaponSchemeChanged.SafeInvoke();
            }
        }

        public void SetHelmet(GameObject helmet)
        {
            ReplaceArmor(ref Helmet, helmet);
            UpdateMaterials();
        }

        public void SetVest(GameObject vest)
        {
            ReplaceArmor(ref Vest, vest);
            UpdateMaterials();
        }

        public void SetGauntlets(GameObject gauntlets)
        {
            ReplaceArmor(ref Gauntlets, gauntlets);
            UpdateMaterials();
        }

        public void SetBoots(GameObject boots)
        {
            ReplaceArmor(ref Boots, boots);
            UpdateMaterials();
        }

        protected override void SetWeapon(WeaponScheme weaponScheme)
        {
            // The current weapon is only deactivated, not destroyed, because it may be held in the
            // cache.
            if (Weapon != null)
            {
                ClearOldWeapon();
            }

            if (weaponScheme != null)
            {
                WeaponView weaponView;
                var hasCachedView = _weaponViewsCache.TryGetValue(weaponScheme, out weaponView);
                // A cached view skips building, mesh merging and masked registration, because
                // those steps ran when it was first built. Only the IK target is updated.
                if (hasCachedView)
                {
                    weaponView.gameObject.SetActive(true);
                    Weapon = weaponView;
                    UpdateIkTarget();
                    return;
                }

                Weapon = WeaponView.Build(weaponScheme.WeaponComponents, "Weapon");
                
                CharacterMerger.MergeMeshRenderers(Weapon.gameObject, false, 256, 256);

                SetupNewWeapon();

                // The view is cached after setup, so any reused view is already registered as
                // masked.
                _weaponViewsCache.Add(weaponScheme, Weapon);

                return;
            }

            // A null scheme leaves the character with no weapon.
            Weapon = null;
        }

        protected override void ClearOldWeapon()
        {
            // The IK solver target is cleared before the weapon is hidden, so the solver no longer
            // refers to the deactivated weapon.
            CharacterView.LimbIk.solver.target = null;

            Weapon.gameObject.SetActive(false);
        }

        protected override void SetupNewWeapon()
        {
            base.SetupNewWeapon();
            SetGameObjectMasked(Weapon.gameObject);
        }

        protected override void DestroyOldEquipment(GameObject go)
        {
            // The object is unregistered before the base handles destruction, so the pipeline
            // keeps no masked entry for a removed object.
            RemoveMaskedGameObject(go);

            base.DestroyOldEquipment(go);
        }

        protected override void SetupNewEquipment(ref GameObject go)
        {
            base.SetupNewEquipment(ref go);
            SetGameObjectMasked(go);
        }

        /// <summary>
        /// Both helpers do nothing while no rendering pipeline is active, so objects set up at that
        /// time are not registered.
        /// </summary>
        private static void RemoveMaskedGameObject(GameObject go)
        {
            if (RenderingPipeline.ActiveRenderingPipeline != null)
            {
                RenderingPipeline.ActiveRenderingPipeline.RemoveMaskedSource(go);
            }
        }

        private static void SetGameObjectMasked(GameObject go)
        {
            if (RenderingPipeline.ActiveRenderingPipeline != null)
            {
                var weaponColor = RenderingPipeline.ActiveRenderingPipeline.GraphicsSettings.BehindTheWall.WeaponColor;
                RenderingPipeline.ActiveRenderingPipeline.RegisterMaskedSource(go, weaponColor);
            }
        }

        public void SetRightHand(Transform view)
        {
            // Parents under the mounting point named "CharacterRhtHand", keeping local placement.
            view.SetParent(CharacterView.MountingPointsProvider.Get("CharacterRhtHand"), false);
            UpdateMaterials();
        }

        /// <summary>
        /// Looked up on this object and cached once found. While the component is absent, each
        /// access looks it up again and UpdateMaterials does nothing.
        /// </summary>
        private MaterialVariants MaterialVariants
        {
            get { return _materialVariants ?? (_materialVariants = GetComponent<MaterialVariants>()); }
        }

        public void UpdateMaterials()
        {
            if (MaterialVariants != null)
            {
                MaterialVariants.UpdateCaches();
            }
        }
    }
}
