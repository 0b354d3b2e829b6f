/*
 * Reuses effect instances per effect type. Spawn pops an inactive instance from that type's stack
 * or, when none is left, asks the factory for a new one, then activates it and records it as
 * active. Despawn stops and deactivates an active instance and pushes it back.
 */
using System;
using System.Collections.Generic;
using Aftermath.Client.GamePlay.Presentation.AvatarsPresentation;
using Aftermath.Client.Views.Effects;
using Zenject;

namespace Aftermath.Client.GamePlay.Factories
{
    public sealed class AvatarEffectsPool : IAvatarEffectsPool
    {
        private readonly IFactory<EffectTypes, Effect> _factory;
        private readonly Dictionary<EffectTypes, Stack<Effect>> _stacks;
        /// <summary>
        /// Instances handed out and not yet returned. Despawn rejects any item missing from this
        /// list, which also makes a second Despawn of the same item throw.
        /// </summary>
        private readonly List<Effect> _activeInstancies;

        public AvatarEffectsPool(IFactory<EffectTypes, Effect> factory)
        {
            _factory = factory;

            _stacks = new Dictionary<EffectTypes, Stack<Effect>>();
            _activeInstancies = new List<Effect>();
        }

        public Effect Spawn(EffectTypes type)
        {
            if (_stacks.TryGetValue(type, out var stack))
            {
                if (stack.Count > 0)
                {
                    var item = stack.Pop();
                    _activeInstancies.Add(item);
                    item.gameObject.SetActive(true);
                    return item;
                }
            }

            var createdItem = _factory.Create(type);
            _activeInstancies.Add(createdItem);
            createdItem.gameObject.SetActive(true);
            return createdItem;
        }

        public void Despawn(EffectTypes type, Effect item)
        {
            if (!_activeInstancies.Contains(item))
            {
                throw new ArgumentException("This pool has not generated item");
            }

            // A type's stack is created on its first Despawn, so Spawn always uses the factory
            // until then. The item goes onto the stack of the type passed in, whatever type it was
            // spawned as.
            if (_stacks.TryGetValue(type, out var stack))
            {
                BackToPool(item, stack);
            }
            else
            {
                stack = new Stack<Effect>();
                _stacks.Add(type, stack);
                BackToPool(item, stack);
            }

            _activeInstancies.Remove(item);
        }

        private static void BackToPool(Effect item, Stack<Effect> stack)
        {
            item.Stop();
            item.gameObject.SetActive(false);
            stack.Push(item);
        }
    }
}
