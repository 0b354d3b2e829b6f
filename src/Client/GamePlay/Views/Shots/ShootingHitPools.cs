/*
 * Object pool for hit effects, bucketed first by weapon id and then by hittable type. Spawn reuses
 * a parked instance from the matching stack or asks the factory for a new one. Despawn parks an
 * instance back in the stack for the pair it is given. Every instance handed out is tracked in an
 * active list, and Despawn refuses anything not on that list.
 */
using Aftermath.Client.Views.Effects;
using UnityEngine;
using Object = UnityEngine.Object;
using Zenject;
using System;
using System.Collections.Generic;

namespace Aftermath.Client.GamePlay.Views.Shots
{
    public sealed class ShootingHitPools
    {
        private readonly IFactory<string, HittableType, Effect> _factory;
        /// <summary>
        /// Buckets are created only inside Despawn, so the first Spawn for any weapon and type pair
        /// always goes to the factory.
        /// </summary>
        private readonly Dictionary<string, Dictionary<HittableType, Stack<Effect>>> _stacks =
        new Dictionary<string, Dictionary<HittableType, Stack<Effect>>>();

        /// <summary>
        /// Instances currently handed out; Contains and Remove scan this list linearly.
        /// </summary>
        private readonly List<Effect> _activeInstancies = new List<Effect>();

        public ShootingHitPools(IFactory<string, HittableType, Effect> factory)
        {
            _factory = factory;
        }

        public Effect Spawn(string weaponId, HittableType hittableType)
        {
            Dictionary<HittableType, Stack<Effect>> stack;
            Stack<Effect> s;

            // Reuse needs all three checks: the weapon bucket, its type bucket, and a non-empty
            // stack.
            if (_stacks.TryGetValue(weaponId, out stack) && stack.TryGetValue(hittableType, out s) && s.Count > 0)
            {
                var item = s.Pop();

                _activeInstancies.Add(item);

                item.gameObject.SetActive(true);

                return item;
            }

            {
                var item = _factory.Create(weaponId, hittableType);

                _activeInstancies.Add(item);
                item.gameObject.SetActive(true);

                return item;
            }
        }

        /// <summary>
        /// The item is parked in the bucket named by the arguments, so callers must pass the same
        /// weapon id and type they used at Spawn. Despawning the same item twice throws on the
        /// second call, because the first call removed it from the active list.
        /// </summary>
        public void Despawn(string weaponId, HittableType hittableType, Effect item)
        {
            if (!_activeInstancies.Contains(item))
            {
                throw new ArgumentException("This pool has not generated item");
            }

            Dictionary<HittableType, Stack<Effect>> stack;

            if (_stacks.TryGetValue(weaponId, out stack))
            {
                Stack<Effect> s;

                if (stack.TryGetValue(hittableType, out s))
                {
                    BackToPool(item, s);
                }
                else
                {
                    s = new Stack<Effect>();
                    stack.Add(hittableType, s);
                    BackToPool(item, s);
                }
            }
            else
            {
                // First return for this weapon: both dictionary levels are created here.
                stack = new Dictionary<HittableType, Stack<Effect>>();

                var s = new Stack<Effect>();

                stack.Add(hittableType, s);
                _stacks.Add(weaponId, stack);

                BackToPool(item, s);
            }

            _activeInstancies.Remove(item);
        }

        /// <summary>
        /// The item is stopped before being deactivated and pushed, so a later Spawn always gets a
        /// stopped, inactive instance that Spawn then reactivates.
        /// </summary>
        private static void BackToPool(Effect item, Stack<Effect> stack)
        {
            item.Stop();
            item.gameObject.SetActive(false);
            stack.Push(item);
        }
    }
}
