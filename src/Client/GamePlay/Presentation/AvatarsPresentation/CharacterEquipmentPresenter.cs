/*
 * Builds an avatar's visible equipment once at initialisation and then prepares its renderers.
 * InitComponent walks every item instance in the rule book and keeps those owned by the avatar
 * whose slot has a setter in the table built by the constructor. For each one it loads the item's
 * model prefab from Resources and passes the new instance to the matching
 * CharacterGameplayViewController setter. Afterwards it merges the character's skinned meshes,
 * re-registers the masked rendering source around that merge, and refreshes material variant
 * caches. UpdateComponent does nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Aftermath.ClientConfigs;
using Aftermath.Client.GamePlay.Core;
using Aftermath.Client.GamePlay.Views;
using Aftermath.Client.Views.UI;
using Aftermath.Common.RuleBook;
using Assets.Aftermath.Code.Graphics;
using UnityEngine;

namespace Aftermath.Client.GamePlay.Presentation.AvatarsPresentation
{
    public sealed class CharacterEquipmentPresenter : IComponentPresenter
    {
        private readonly CharacterEquipmentPartsConfig _characterEquipmentPartsConfig;
        /// <summary>
        /// Maps the four slot ids from CharacterEquipmentSlotsIds to the controller setters for
        /// boots, gauntlets, helmet and vest; items in any other slot are skipped. If two slot ids
        /// are equal, the initializer throws ArgumentException.
        /// </summary>
        private readonly Dictionary<string, Action<CharacterGameplayViewController, GameObject>> _setEquipMethods;

        public CharacterEquipmentPresenter(CharacterEquipmentPartsConfig characterEquipmentPartsConfig, CharacterEquipmentSlotsIds characterEquipmentSlotsIds)
        {
            _characterEquipmentPartsConfig = characterEquipmentPartsConfig;

            _setEquipMethods = new Dictionary<string, Action<CharacterGameplayViewController, GameObject>>()
            {
                {characterEquipmentSlotsIds.Boots, (controller, go) => controller.SetBoots(go)},
                {characterEquipmentSlotsIds.Gauntlets, (controller, go) => controller.SetGauntlets(go)},
                {characterEquipmentSlotsIds.Helmet, (controller, go) => controller.SetHelmet(go)},
                {characterEquipmentSlotsIds.Vest, (controller, go) => controller.SetVest(go)},
            };
        }

        public void InitComponent(ProcessedGameStateData gs, uint id, IEntityView view)
        {
            var avatarView = (AvatarView) view;
            var controller = avatarView.CharacterGameplayViewController;

            foreach (var itemInstanceData in gs.ProcessedState.RuleBook.ItemInstance)
            {
                if (itemInstanceData.Value.Owner.Id != id)
                {
                    continue;
                }

                uint itemInstanceId = itemInstanceData.Key;
                ItemInstance itemInstance = itemInstanceData.Value;
                ItemType itemType = itemInstance.ItemType.ItemType;
                if (!_setEquipMethods.ContainsKey(itemType.SlotName))
                {
                    continue;
                }

                // First throws InvalidOperationException when no item view component refers to
                // this instance, so every owned item in a handled slot needs one.
                var itemViewData = gs.ProcessedState.RuleBook.ItemViewComponent.First(
                    x => x.Value.ItemInstance.Id == itemInstanceId);
                var path = _characterEquipmentPartsConfig.GetPrefabPath(itemViewData.Value.Model);
                // A model with no configured prefab path is skipped rather than loaded.
                if (string.IsNullOrEmpty(path))
                {
                    continue;
                }

                
                var resource = Resources.Load<GameObject>(path);
                var item = UnityEngine.Object.Instantiate(resource);

                _setEquipMethods[itemType.SlotName](controller, item);

            }

            var animController = view.GameObject.GetComponentInChildren<CharacterAnimationController>();
            if (animController)
            {
                Color color_emissive = Color.white;
                Color color_diffuse = Color.white;
                // The masked source is read and removed before merging and re-registered
                // afterwards with the emissive colour read here, so the merged meshes keep that
                // colour; without an active pipeline neither step happens.
                if (RenderingPipeline.ActiveRenderingPipeline)
                {
                    RenderingPipeline.ActiveRenderingPipeline.GetMaskedColors(view.GameObject, out color_emissive, out color_diffuse);
                    RenderingPipeline.ActiveRenderingPipeline.RemoveMaskedSource(view.GameObject);
                }

                CharacterMerger.MergeSkinnedMeshRenderers(animController.gameObject, false, 512, 512);
                
                if (RenderingPipeline.ActiveRenderingPipeline)
                {
                    RenderingPipeline.ActiveRenderingPipeline.RegisterMaskedSource(view.GameObject, color_emissive);
                }
            }
            
            // This runs after the merge, so the variant caches reflect the merged renderers.
            var variant = view.GameObject.GetComponent<MaterialVariants>();
            if (variant)
            {
                variant.UpdateCaches();
            }
        }

        public void UpdateComponent(ProcessedGameStateData gs, uint id, IEntityView view)
        {
        }
    }
}
