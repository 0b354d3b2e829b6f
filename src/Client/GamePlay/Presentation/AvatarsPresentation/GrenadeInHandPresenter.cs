using System.Collections.Generic;
using Aftermath.Client.GamePlay.Core;
using Aftermath.Client.GamePlay.Views;
using Aftermath.Common.Utils;
using UnityEngine;

namespace Aftermath.Client.GamePlay.Presentation.AvatarsPresentation
{
    /// <summary>
    /// Puts a copy of the class's grenade in the avatar's hand while it holds or throws a grenade;
    /// one copy per avatar is made on first use and hidden between uses.
    /// </summary>
    public sealed class GrenadeInHandPresenter : IComponentPresenter
    {
        private readonly IProvider<string, IEntityView> _grenadePrefabProvider;
        private readonly Dictionary<uint, GameObject> _grenadesInHand = new Dictionary<uint, GameObject>();

        public GrenadeInHandPresenter(IProvider<string, IEntityView> grenadePrefabProvider)
        {
            _grenadePrefabProvider = grenadePrefabProvider;
        }

        public void InitComponent(ProcessedGameStateData gs, uint id, IEntityView view)
        {
            // A pooled avatar view may still carry the grenade of the avatar it showed before.
            if (_grenadesInHand.TryGetValue(id, out var previous) && previous != null)
            {
                Object.Destroy(previous);
            }
            _grenadesInHand.Remove(id);
        }

        public void UpdateComponent(ProcessedGameStateData gs, uint id, IEntityView view)
        {
            var worldState = gs.ProcessedState.WorldState;
            var isInHand = worldState.Health[id] != null &&
                           (worldState.GrenadeInHand[id] != null || worldState.ThrowingGrenade[id] != null);

            _grenadesInHand.TryGetValue(id, out var grenade);
            if (isInHand && grenade == null)
            {
                var className = gs.ProcessedState.RuleBook.Client[id].ClassName;
                var prefab = _grenadePrefabProvider.Get(className);
                grenade = Object.Instantiate(prefab.GameObject);
                ((AvatarView) view).CharacterGameplayViewController.SetRightHand(grenade.transform);
                _grenadesInHand[id] = grenade;
            }

            if (grenade != null && grenade.activeSelf != isInHand)
            {
                grenade.SetActive(isInHand);
            }
        }
    }
}
