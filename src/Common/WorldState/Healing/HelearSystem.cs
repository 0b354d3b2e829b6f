/*
 * Applies passive healing between allies each tick. Execute walks every healer and fetches the
 * world state from the tick its owner's last input was based on. FindHealble tests the healer's
 * current position against each ally's historical position, team and health, and queues
 * target-to-healer pairs in a shared dictionary. A second pass turns each queued pair into a Heal
 * entity whose amount depends on how many healers share that target, and then the dictionary is
 * cleared. StartHealTick holds the tick when a healer's unbroken healing began, and is reset to 0
 * whenever the healer heals nothing.
 */
using System.Collections.Generic;
using Aftermath.Common.ECS;
using Aftermath.Common.Extensions;
using Aftermath.Common.Match;
using Aftermath.Common.Physics;
using Aftermath.Common.RuleBook;
using Volatile;

namespace Aftermath.Common.WorldState.Healing
{
    public class HelearSystem : ExecutableSystem
    {
        private readonly PhysicsWorld _physics;
        private readonly CollisionFilter _collisionFilter;
        private readonly VoltBodyFilter _collisionFilterDelegate;
        private readonly GameStateHistory _immutableHistory;
        /// <summary>
        /// Maps a healed entity id to the ids of the healers affecting it this tick. FindHealble
        /// fills it and the end of Execute empties it, so it only ever holds one tick's pairs.
        /// </summary>
        private readonly Dictionary<uint, List<uint>> _helableToSources = new Dictionary<uint, List<uint>>();

        public HelearSystem(GameStateHistory immutableHistory, PhysicsWorld physics)
        {
            _immutableHistory = immutableHistory;
            _physics = physics;
            _collisionFilter = new CollisionFilter(checkWalls: true, CollisionLayer.None);
            // The filter's Filter method is bound to a delegate once here so every raycast reuses
            // it. Execute must set the filter's State before any raycast runs.
            _collisionFilterDelegate = _collisionFilter.Filter;
        }

        public override void Execute(GameState gs)
        { 
            _collisionFilter.State = gs;
            foreach (var healer in gs.WorldState.Healer)
            {
                //получаем информацию о последнем входе контроллера для данного хилера
                var input = gs.Input.Input[healer.Key];

                //определяем сколько тиков назад этот вход был обработан
                var time = gs.Time - input.WorldTime;

                //получаем состояние мира заданное количество тиков назад
                if (time > _immutableHistory.Size)
                {
                    // A gap larger than the history size skips this healer for the tick and leaves
                    // its StartHealTick as it was.
                    continue;
                }

                // Example: at tick 500, with input based on tick 497, the gap is 3 and the state
                // of tick 497 is fetched.
                var oldState = _immutableHistory.Get(input.WorldTime);

                // StartHealTick is only written when it is 0, so it keeps the first tick of an
                // unbroken healing run; any tick without a heal resets it.
                if (FindHealble(healer, gs, oldState))
                {
                    if (healer.Value.StartHealTick == 0)
                        healer.Value.StartHealTick = gs.Time;
                }
                else
                    healer.Value.StartHealTick = 0;
            }
            // The cooperative bonus is read from character config row 1 and is used for all
            // healers.
            float bonus = gs.RuleBook.CharacterConfig[1u].CooperativeHealBonus;
            foreach (var source in _helableToSources)
            {
                var sources = source.Value;
                for (var i = 0; i < sources.Count; i++)
                {
                    var healer = gs.WorldState.Healer[sources[i]];
                    var healValue = ComputeHealValue(healer, sources.Count, bonus);
                    // The Heal entity id combines the healer and target ids: healer 7 healing
                    // target 12 gives 7012.
                    var id = sources[i] * 1000 + source.Key;
                    gs.WorldState.CreateEntity(id).AddHeal(healValue, gs.WorldState[sources[i]], gs.WorldState[source.Key]);
                }
            }
            // Cleared so that the next tick's pairs start from an empty map.
            _helableToSources.Clear();
        }

        /// <summary>
        /// Returns true when at least one heal was queued for this healer, whether for an ally or
        /// for itself.
        /// </summary>
        private bool FindHealble(KeyValuePair<uint, Healer> healer, GameState currentState, GameState oldState)
        {
            var healerTransform = currentState.WorldState.Transform[healer.Key];
            var healerHostility = currentState.WorldState.HostilityGroup[healer.Key];
            bool healing = false;
            bool targetInHealRadius = false;
            // Targets are read from the historical state, so their position, team and health are
            // as they were at the input's tick, while the healer's own transform and team are
            // current.
            foreach (var healTarget in oldState.WorldState.Healable)
            {
                //don't heal yourself
                if (healTarget.Key == healer.Key)
                    continue;

                //checks whether target in same hostility group
                var healTargetHostility = oldState.WorldState.HostilityGroup[healTarget.Key];
                if (healerHostility.HostilityLayer != healTargetHostility.HostilityLayer)
                    continue;

                var healTargetTransform = oldState.WorldState.Transform[healTarget.Key];
                var healTargetCollider = oldState.WorldState.DynamicCircleCollider[healTarget.Key];
                var healTargetHealth = oldState.WorldState.Health[healTarget.Key];

                // An ally counts as reached when it is within range and no body blocks the ray
                // between the two. Reaching an ally even at full health enables the self-heal
                // below.
                if (InHealRadius(healTargetCollider, healTargetTransform, healer.Value, healerTransform) && !IsCovered(healerTransform, healTargetTransform))
                {
                    targetInHealRadius = true;
                    if (!IsMaxHealth(healTargetHealth))
                    {
                        AddHelableAndHealerToList(healTarget.Key, healer.Key);
                        healing = true;
                    }
                }
            }

            //Try to heal yourself
            if (targetInHealRadius)
            {
                // Self-heal uses the healer's current health and only happens when some ally was
                // reached this tick.
                var selfHealth = currentState.WorldState.Health[healer.Key];
                if (!IsMaxHealth(selfHealth))
                {
                    AddHelableAndHealerToList(healer.Key, healer.Key);
                    healing = true;
                }
            }

            return healing;
        }

        private void AddHelableAndHealerToList(uint healable, uint healer)
        {
            if (_helableToSources.TryGetValue(healable, out var sources))
            {
                sources.Add(healer);
                return;
            }

            _helableToSources.Add(healable, new List<uint> { healer });
        }

        private static bool IsMaxHealth(Health health)
        {
            // Hp at or above Max counts as full, so no heal is queued.
            return health.Max <= health.Hp;
        }

        private bool IsCovered(Transform source, Transform target)
        {
            // The ray starts at the target and runs toward the healer for exactly their distance,
            // so any body the filter accepts in between counts as cover.
            var sightDir = source.Position - target.Position;
            var rayCastResult = _physics.RayCast(target.Position, sightDir.normalized, sightDir.magnitude, _collisionFilterDelegate);
            return rayCastResult.Body != null;
        }

        private static bool InHealRadius(CircleCollider healableCollider, Transform healableTransform, Healer healer, Transform healerTransform)
        {
            // Example: a target collider radius of 0.5 and a heal radius of 3 reach a healer up to
            // 3.5 away.
            var dist = (healerTransform.Position - healableTransform.Position).magnitude;
            return dist <= (healableCollider.Radius + healer.HealRadius);
        }

        private static int ComputeHealValue(Healer source, int sourceCount, float cooperativeBonus)
        {
            // HealSpeed is split among the healers on one target, raised by the bonus for each
            // extra healer, then scaled by 1/30 into a per-tick amount truncated to int. Example:
            // HealSpeed 300, two healers and bonus 0.5 give 300/2 = 150, times 1.5 = 225, times
            // 1/30 = 7.5, so each healer heals 7.
            var h = source.HealSpeed / sourceCount * (1f + (cooperativeBonus * (sourceCount - 1)));
            return (int)(h * (1f / 30f));
        }
    }
}
