/*
 * Each tick, records a LineOfSight entity for every stored pair of living avatars that can see
 * each other within the longer shot distance of their current weapons. The constructor builds the
 * pair list once from the rulebook's clients and keeps a pair only if neither it nor its reverse
 * is already stored. Client ids are used directly as avatar entity ids in the world state.
 */
using System;
using System.Collections.Generic;
using Aftermath.Common.ECS;
using Aftermath.Common.Extensions;
using Aftermath.Common.Utils;


namespace Aftermath.Common.WorldState.LineOfSightSystem
{
    public class CreateLineOfSightsSystem : ExecutableSystem
    {
        private readonly CheckTargetInSight _checkTargetInSight;
        /// <summary>
        /// Unordered pairs of client ids, built once in the constructor and reused every tick.
        /// </summary>
        private readonly List<KeyValuePair<uint, uint>> _comparedPlayerPairs;

        public CreateLineOfSightsSystem(CheckTargetInSight checkTargetInSight, RuleBook.TableSet rulebook)
        {
            _checkTargetInSight = checkTargetInSight;
            _comparedPlayerPairs = new List<KeyValuePair<uint, uint>>();
            foreach (var firstTableClient in rulebook.Client)
            {
                foreach (var secondTableClient in rulebook.Client)
                {
                    var pair1 = new KeyValuePair<uint, uint>(firstTableClient.Key, secondTableClient.Key);
                    var pair2 = new KeyValuePair<uint, uint>(secondTableClient.Key, firstTableClient.Key);

                    // With clients 1 and 2, the pair (1,2) is stored first and the later (2,1) is
                    // skipped because its reverse is present.
                    if (ComparedAvatarsContains(pair1) || ComparedAvatarsContains(pair2))
                        continue;

                    _comparedPlayerPairs.Add(pair1);
                }
            }
        }

        public override void Execute(GameState gs)
        {
            foreach (var id in _comparedPlayerPairs)
            {
                uint avatarId = id.Key;
                uint targetId = id.Value;
                var avatar = gs.WorldState[avatarId];
                var target = gs.WorldState[targetId];

                if (avatar.IsDead() || target.IsDead())
                    continue;

                float avatarShotDistance = avatar.CurrentWeapon.Weapon.WeaponStats.ShotDistance;
                float targetShotDistance = target.CurrentWeapon.Weapon.WeaponStats.ShotDistance;
                // Example: shot distances of 10 and 25 test sight at 25, so a pair qualifies if
                // either avatar's weapon could reach the other.
                float maxShotDistance = Math.Max(avatarShotDistance, targetShotDistance);
                if (!_checkTargetInSight.IsTargetInSight(avatar, target, maxShotDistance))
                    continue;

                // New entities are created on every run; removing older LineOfSight rows is left
                // to DeleteLineOfLightSystem.
                var eid = gs.WorldState.CreateEntity();
                var los = eid.AddLineOfSight();
                los.Avatar1Id = avatarId;
                los.Avatar2Id = targetId;
            }
        }

        private bool ComparedAvatarsContains(KeyValuePair<uint, uint> avatars)
        {
            for (int i = 0; i < _comparedPlayerPairs.Count; ++i)
            {
                var pair = _comparedPlayerPairs[i];
                if (pair.Key == avatars.Key && pair.Value == avatars.Value)
                    return true;
            }
            return false;
        }
    }
}
