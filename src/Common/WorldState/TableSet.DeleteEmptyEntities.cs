/*
 * Removes every entity that no component table holds and no component value references, in two
 * passes over state shared by the TableSet. The first pass builds a per-entity use count in a
 * reusable buffer on _pools. Each entity's slot in that buffer is its position in the sorted
 * _entityIds prefix of length _entityCount, found by binary search. Each table adds one for its
 * key, and tables whose values name other entities add one for each non-null reference. The second
 * pass walks the live range once, hands zero-count entities' data to _pools.Entity, and slides
 * survivors' ids and data toward the front. It then shrinks _entityCount so that the next call,
 * and every other reader, sees only the kept entities.
 */
using System;
using Aftermath.Common.Extensions;

namespace Aftermath.Common.WorldState
{
    public sealed partial class TableSet
    {
        /// <summary>
        /// Deletes all entities that neither have components nor are referenced by one.
        /// </summary>
        public void DeleteEmptyEntities()
        {
            // The count buffer is kept on the pools and reused across calls. It is only
            // reallocated when the live entity count outgrows it, with 64 spare slots so that
            // small growth does not reallocate on every call. For example, 100 entities with a
            // buffer of length 80 gives a new buffer of length 164.
            if (_entityCount > _pools.EntityUseCount.Length)
            {
                // The test is strict, so a buffer whose length equals _entityCount is reused
                // rather than replaced. For example, 80 entities with a buffer of length 80 take
                // the clearing branch below. The new array is stored back on the pools, so later
                // calls find it and reuse it.
                _pools.EntityUseCount = new uint[_entityCount + 64];
            }
            else
            {
                // A reused buffer still holds counts from the previous call, so it must be zeroed
                // before counting. Only the first _entityCount slots are cleared, because only
                // those slots are read below. A freshly allocated array is already all zeros, so
                // that branch skips the clear.
                Array.Clear(_pools.EntityUseCount, 0, _entityCount);
            }

            // Local alias for the shared buffer. The buffer may have been replaced just above, so
            // the field is read only after that step.
            var useCount = _pools.EntityUseCount;

            // Every component table must have a loop here. An entity whose only components live in
            // a table that is not counted ends with a count of zero and is released below, even
            // though that table still holds it. Each table adds one to its key entity. Tables
            // whose values hold entity references also add one to each referenced entity.
            foreach (var component in ActiveCharacterModifier)
            {
                // The key is the id of the entity that holds this component. It is looked up
                // rather than used as a slot number, because compaction at the end of this method
                // moves entities to lower slots whenever an earlier one is released.
                var id = component.Key;
                // Each component table is keyed by entity id, and the id is mapped to its slot in
                // _entityIds by binary search over the first _entityCount entries. This requires
                // _entityIds to be sorted within that range. The result is used as an array index
                // without a check, so every component key and every referenced entity must be
                // present among the live ids.
                var index = _entityIds.BinarySearch(_entityCount, id);
                // This ownership count is what keeps an entity with components alive. An entity
                // whose only component is one ActiveCharacterModifier ends with a count of one and
                // is kept by the compaction below.
                useCount[index]++;
                // References are counted as well as ownership, so an entity with no components of
                // its own survives while some component still points at it. A null reference
                // points at nothing and adds nothing.
                if (component.Value.Subject != null)
                {
                    var subjectEntityId = component.Value.Subject.Id;
                    // The search is bounded by _entityCount and not by the array length. Slots
                    // past the live range still hold ids from earlier compactions and are not part
                    // of the sorted range.
                    var subjectIndex = _entityIds.BinarySearch(_entityCount, subjectEntityId);

                    // If Subject names the entity that owns this component, the same slot is
                    // incremented twice, once here and once above. That is harmless, because the
                    // compaction only tests for zero.
                    useCount[subjectIndex]++;
                }
            }

            // Same pattern as the table above: one increment for the key entity and one for a
            // non-null Subject. For example, a modifier on entity 7 with Subject 9 adds one to
            // each of their slots, so entity 9 is kept even if it holds no components itself.
            foreach (var component in ActiveWeaponModifier)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
                // A component whose Subject is null no longer pins any other entity. An entity it
                // used to point at can therefore be released in this same call if no other table
                // counts it.
                if (component.Value.Subject != null)
                {
                    var subjectEntityId = component.Value.Subject.Id;
                    var subjectIndex = _entityIds.BinarySearch(_entityCount, subjectEntityId);

                    useCount[subjectIndex]++;
                }
            }

            // Tables whose values hold no entity references count only their key entity.
            foreach (var component in AiBattleData)
            {
                // Key-only loops read nothing from component.Value. An entity present in three
                // such tables ends with a count of at least three, and any one of them is enough
                // to keep it.
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
            }

            // The counting loops are independent of one another. Their order only changes when a
            // slot is incremented, never the final counts, so a loop for a new table can go
            // anywhere before the compaction.
            foreach (var component in Aimable)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
            }

            // Each key costs one binary search of about log2(_entityCount) comparisons. With 1024
            // live entities that is roughly 10 comparisons per component, plus the same again for
            // each counted reference.
            foreach (var component in Aiming)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
            }

            // Being counted here keeps only the key entity alive. This loop reads nothing from the
            // value, so any entity the value might name gains nothing from this table.
            foreach (var component in AmmoPowerUp)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
            }

            // Lookups repeat per table. An entity with components in five key-only tables is
            // searched for five times and ends with a count of five from them.
            foreach (var component in AmmoToAdd)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
            }

            foreach (var component in AssistByKilling)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
            }

            foreach (var component in AssistedAimingUser)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
            }

            // Source and Target are counted separately. If both name the same entity, it is
            // counted twice, which is harmless because only zero versus non-zero is tested.
            foreach (var component in AssistTracking)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
                // Source and Target are null-checked independently. Either one may be null while
                // the other still adds one to the slot of the entity it names.
                if (component.Value.Source != null)
                {
                    var sourceEntityId = component.Value.Source.Id;
                    var sourceIndex = _entityIds.BinarySearch(_entityCount, sourceEntityId);
                    useCount[sourceIndex] ++;
                }
                if (component.Value.Target != null)
                {
                    var targetEntityId = component.Value.Target.Id;
                    var targetIndex = _entityIds.BinarySearch(_entityCount, targetEntityId);
                    useCount[targetIndex] ++;
                }
            }

            foreach (var component in Avatar)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
            }

            // Owner is the only reference counted for this table. A barrier whose Owner is null
            // adds one to its own slot and nothing else.
            foreach (var component in BarrierShield)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
                if (component.Value.Owner != null)
                {
                    var ownerEntityId = component.Value.Owner.Id;
                    var ownerIndex = _entityIds.BinarySearch(_entityCount, ownerEntityId);

                    useCount[ownerIndex]++;
                }
            }

            foreach (var component in Beacon)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
            }

            foreach (var component in BeaconInvader)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
            }

            foreach (var component in Bot)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
            }

            // A weapon change keeps both the From and the To entity alive while the change
            // component exists.
            foreach (var component in ChangeWeapon)
            {
                // The change component's own entity is counted first, then From and To. With From
                // and To both set and naming different entities, three slots gain one each.
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
                if (component.Value.From != null)
                {
                    var fromEntityId = component.Value.From.Id;
                    var fromIndex = _entityIds.BinarySearch(_entityCount, fromEntityId);
                    useCount[fromIndex] ++;
                }
                if (component.Value.To != null)
                {
                    var toEntityId = component.Value.To.Id;
                    var toIndex = _entityIds.BinarySearch(_entityCount, toEntityId);
                    useCount[toIndex] ++;
                }
            }

            foreach (var component in CharacterRotation)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
            }

            foreach (var component in CharacterStats)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
            }

            foreach (var component in ClientWeaponChargeProgress)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
            }

            // A targeted entity is kept alive by whoever targets it. Once this component is
            // removed, or its Target is set to null, the target can be released by a later call if
            // no other table counts it.
            foreach (var component in CurrentTarget)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
                if (component.Value.Target != null)
                {
                    var targetEntityId = component.Value.Target.Id;
                    var targetIndex = _entityIds.BinarySearch(_entityCount, targetEntityId);

                    useCount[targetIndex]++;
                }
            }

            foreach (var component in CurrentWeapon)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
                // With Weapon null, the holder still counts itself through the key above, but no
                // weapon entity gains a count from this table.
                if (component.Value.Weapon != null)
                {
                    var weaponEntityId = component.Value.Weapon.Id;
                    var weaponIndex = _entityIds.BinarySearch(_entityCount, weaponEntityId);

                    useCount[weaponIndex]++;
                }
            }

            // A damage record keeps its Medium, Source and Victim alive, so an entity that dealt
            // or took damage is not released while the record remains.
            foreach (var component in Damage)
            {
                // A damage record with all three references set makes four increments in total:
                // one for its own entity and one for each of Medium, Source and Victim.
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
                if (component.Value.Medium != null)
                {
                    var mediumEntityId = component.Value.Medium.Id;
                    var mediumIndex = _entityIds.BinarySearch(_entityCount, mediumEntityId);
                    useCount[mediumIndex] ++;
                }
                if (component.Value.Source != null)
                {
                    var sourceEntityId = component.Value.Source.Id;
                    var sourceIndex = _entityIds.BinarySearch(_entityCount, sourceEntityId);
                    useCount[sourceIndex] ++;
                }
                if (component.Value.Victim != null)
                {
                    var victimEntityId = component.Value.Victim.Id;
                    var victimIndex = _entityIds.BinarySearch(_entityCount, victimEntityId);
                    useCount[victimIndex] ++;
                }
            }

            // Only Victim is read from this value, so no other field it may hold keeps an entity
            // alive through this table.
            foreach (var component in DamageAiInfo)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
                if (component.Value.Victim != null)
                {
                    var victimEntityId = component.Value.Victim.Id;
                    var victimIndex = _entityIds.BinarySearch(_entityCount, victimEntityId);
                    useCount[victimIndex] ++;
                }
            }

            foreach (var component in DamageMarker)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
                if (component.Value.Source != null)
                {
                    var sourceEntityId = component.Value.Source.Id;
                    var sourceIndex = _entityIds.BinarySearch(_entityCount, sourceEntityId);
                    useCount[sourceIndex] ++;
                }
                if (component.Value.Target != null)
                {
                    var targetEntityId = component.Value.Target.Id;
                    var targetIndex = _entityIds.BinarySearch(_entityCount, targetEntityId);
                    useCount[targetIndex] ++;
                }
            }

            // Same Source and Target shape as DamageMarker above. Each non-null field adds one to
            // the slot of the entity it names, and each field is checked on its own.
            foreach (var component in DamageNumber)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
                if (component.Value.Source != null)
                {
                    var sourceEntityId = component.Value.Source.Id;
                    var sourceIndex = _entityIds.BinarySearch(_entityCount, sourceEntityId);
                    useCount[sourceIndex] ++;
                }
                if (component.Value.Target != null)
                {
                    var targetEntityId = component.Value.Target.Id;
                    var targetIndex = _entityIds.BinarySearch(_entityCount, targetEntityId);
                    useCount[targetIndex] ++;
                }
            }

            foreach (var component in DeleteActiveModifiers)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
            }

            foreach (var component in DestroyAmmoPowerUp)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
            }

            // Any component keeps its own entity alive, whatever its table. An entity holding
            // nothing but a DestroyCharacter component still has a count of one and is kept until
            // that component is removed.
            foreach (var component in DestroyCharacter)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
            }

            foreach (var component in DestroyExplosiveBarrel)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
            }

            // The count does not record which table contributed it. A reader of useCount cannot
            // tell why an entity survived; only a count of zero is acted on.
            foreach (var component in DynamicBoxCollider)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
            }

            foreach (var component in DynamicCircleCollider)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
            }

            foreach (var component in ExplosiveBarrel)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
            }

            foreach (var component in ExtinguishBurning)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
            }

            // A message with an Owner keeps that owner alive. If the owner holds no components of
            // its own, it survives only as long as the message, or some other reference to it,
            // remains.
            foreach (var component in FloatingMessage)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
                if (component.Value.Owner != null)
                {
                    var ownerEntityId = component.Value.Owner.Id;
                    var ownerIndex = _entityIds.BinarySearch(_entityCount, ownerEntityId);

                    useCount[ownerIndex]++;
                }
            }

            foreach (var component in GameplayEvent)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
                // Initiator is the single reference read from this value. A null Initiator adds
                // nothing beyond the key's own count.
                if (component.Value.Initiator != null)
                {
                    var initiatorEntityId = component.Value.Initiator.Id;
                    var initiatorIndex = _entityIds.BinarySearch(_entityCount, initiatorEntityId);

                    useCount[initiatorIndex]++;
                }
            }

            // Every counting loop runs before any entity is released. No release can therefore
            // happen while counts are still incomplete, and a reference found in a late table
            // still saves its entity.
            foreach (var component in Ghost)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
            }

            foreach (var component in GhostAbilityLock)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
            }

            foreach (var component in Grenade)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
                if (component.Value.Owner != null)
                {
                    var ownerEntityId = component.Value.Owner.Id;
                    var ownerIndex = _entityIds.BinarySearch(_entityCount, ownerEntityId);

                    useCount[ownerIndex]++;
                }
            }

            foreach (var component in GrenadeCollision)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
            }

            foreach (var component in GrenadeCooldown)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
            }

            // GrenadeExplosing counts its Owner separately from Grenade. An owner named by both
            // tables gains two, one from each table.
            foreach (var component in GrenadeExplosing)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
                if (component.Value.Owner != null)
                {
                    var ownerEntityId = component.Value.Owner.Id;
                    var ownerIndex = _entityIds.BinarySearch(_entityCount, ownerEntityId);

                    useCount[ownerIndex]++;
                }
            }

            // The counting loops only read the tables and never add or remove components. Each
            // enumeration therefore sees the same set of entries from start to end.
            foreach (var component in GrenadeExplosingTimer)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
            }

            foreach (var component in GrenadeInHand)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
            }

            foreach (var component in GrenadeMovement)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
            }

            foreach (var component in GrenadeStats)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
            }

            // Heal shares the Source and Target shape of the damage tables. A heal whose Source
            // and Target are both the key entity gives that slot three.
            foreach (var component in Heal)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
                if (component.Value.Source != null)
                {
                    var sourceEntityId = component.Value.Source.Id;
                    var sourceIndex = _entityIds.BinarySearch(_entityCount, sourceEntityId);
                    useCount[sourceIndex] ++;
                }
                if (component.Value.Target != null)
                {
                    var targetEntityId = component.Value.Target.Id;
                    var targetIndex = _entityIds.BinarySearch(_entityCount, targetEntityId);
                    useCount[targetIndex] ++;
                }
            }

            // An entity that appears only as a reference and never as a key is still kept. Only an
            // entity named by neither a key nor a reference reaches zero.
            foreach (var component in Healable)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
            }

            foreach (var component in Healer)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
            }

            foreach (var component in HealingPool)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
                if (component.Value.Owner != null)
                {
                    var ownerEntityId = component.Value.Owner.Id;
                    var ownerIndex = _entityIds.BinarySearch(_entityCount, ownerEntityId);

                    useCount[ownerIndex]++;
                }
            }

            foreach (var component in Health)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
            }

            foreach (var component in HostilityGroup)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
            }

            foreach (var component in InsideInSteam)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
            }

            foreach (var component in Invincibility)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
            }

            foreach (var component in Invisible)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
            }

            // A kill record keeps its Medium, Source and Target alive for as long as the record
            // exists.
            foreach (var component in Kill)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
                if (component.Value.Medium != null)
                {
                    var mediumEntityId = component.Value.Medium.Id;
                    var mediumIndex = _entityIds.BinarySearch(_entityCount, mediumEntityId);
                    useCount[mediumIndex] ++;
                }
                if (component.Value.Source != null)
                {
                    var sourceEntityId = component.Value.Source.Id;
                    var sourceIndex = _entityIds.BinarySearch(_entityCount, sourceEntityId);
                    useCount[sourceIndex] ++;
                }
                if (component.Value.Target != null)
                {
                    var targetEntityId = component.Value.Target.Id;
                    var targetIndex = _entityIds.BinarySearch(_entityCount, targetEntityId);
                    useCount[targetIndex] ++;
                }
            }

            foreach (var component in LastDamageDirection)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
            }

            foreach (var component in LineOfSight)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
            }

            foreach (var component in MatchResult)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
            }

            foreach (var component in Movement)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
            }

            foreach (var component in MovementExact)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
            }

            foreach (var component in PhysicsDynamicBody)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
            }

            foreach (var component in Pickuper)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
            }

            // Random is one of this TableSet's component tables and is read like every other one.
            // Only its keys are used.
            foreach (var component in Random)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
            }

            foreach (var component in Regeneration)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
            }

            foreach (var component in RequestAvatarSpawn)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
            }

            foreach (var component in RequestSpawnAmmoPowerUp)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
            }

            foreach (var component in RequestSpawnBarrel)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
            }

            // Every table adds the same single increment. No table weighs more than another when
            // deciding survival, since only zero against non-zero is tested.
            foreach (var component in Score)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
            }

            foreach (var component in SelectedWeaponSlot)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
            }

            foreach (var component in SelectingTarget)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
            }

            foreach (var component in Shield)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
            }

            foreach (var component in ShieldRegenerationEvent)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
            }

            foreach (var component in ShootRequest)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
            }

            foreach (var component in Shot)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
                // Shot reads only Target. A Shot whose Target is null keeps only its own entity
                // alive.
                if (component.Value.Target != null)
                {
                    var targetEntityId = component.Value.Target.Id;
                    var targetIndex = _entityIds.BinarySearch(_entityCount, targetEntityId);
                    useCount[targetIndex] ++;
                }
            }

            foreach (var component in ShotDamage)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
            }

            foreach (var component in ShotDamageAfflicted)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
            }

            // A shot target keeps both the shot entity and the target entity alive.
            foreach (var component in ShotTarget)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
                if (component.Value.ShotEntity != null)
                {
                    var shotEntityEntityId = component.Value.ShotEntity.Id;
                    var shotEntityIndex = _entityIds.BinarySearch(_entityCount, shotEntityEntityId);
                    useCount[shotEntityIndex] ++;
                }
                if (component.Value.TargetEntity != null)
                {
                    var targetEntityEntityId = component.Value.TargetEntity.Id;
                    var targetEntityIndex = _entityIds.BinarySearch(_entityCount, targetEntityEntityId);
                    useCount[targetEntityIndex] ++;
                }
            }

            foreach (var component in SpawnAvatar)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
            }

            foreach (var component in SpawnInZone)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
            }

            foreach (var component in StaticBurningEffect)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
            }

            foreach (var component in StaticSlowingEffect)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
            }

            foreach (var component in ThrowingGrenade)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
            }

            foreach (var component in ThrowingGrenadeRequest)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
            }

            foreach (var component in TimerBurningEffect)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
            }

            foreach (var component in TimerSlowingEffect)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
            }

            // Transform and TransformExact are separate tables. An entity held by both gains two,
            // and an entity held by either one survives.
            foreach (var component in Transform)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
            }

            foreach (var component in TransformExact)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
            }

            // A weapon's Owner is kept alive by the weapon. The owner also keeps the weapon alive
            // through CurrentWeapon, so such a pair stays live while either component exists.
            foreach (var component in Weapon)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
                // A weapon with a null Owner keeps only itself alive through this table. Its
                // former owner depends on other tables for its count.
                if (component.Value.Owner != null)
                {
                    var ownerEntityId = component.Value.Owner.Id;
                    var ownerIndex = _entityIds.BinarySearch(_entityCount, ownerEntityId);

                    useCount[ownerIndex]++;
                }
            }

            // Each weapon state table from here on counts only its own key. A weapon entity held
            // by several of them gains one from each.
            foreach (var component in WeaponAmmo)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
            }

            foreach (var component in WeaponCustomisation)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
            }

            foreach (var component in WeaponDamageChanging)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
            }

            foreach (var component in WeaponDamageCharge)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
            }

            foreach (var component in WeaponDamageReduction)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
            }

            foreach (var component in WeaponFloatingDamage)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
            }

            foreach (var component in WeaponGetReady)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
            }

            foreach (var component in WeaponHolstered)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
            }

            foreach (var component in WeaponHolstering)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
            }

            foreach (var component in WeaponLowered)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
            }

            foreach (var component in WeaponLowering)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
            }

            foreach (var component in WeaponPowershot)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
            }

            foreach (var component in WeaponReady)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
            }

            foreach (var component in WeaponReloading)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
            }

            foreach (var component in WeaponRising)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
            }

            foreach (var component in WeaponShooting)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
            }

            foreach (var component in WeaponShotLastBullet)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
            }

            foreach (var component in WeaponStats)
            {
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
            }

            foreach (var component in WeaponUnholstering)
            {
                // This is the last counting loop. After it, every slot below _entityCount holds
                // its final count, and no table is read again in this call.
                var id = component.Key;
                var index = _entityIds.BinarySearch(_entityCount, id);
                useCount[index]++;
            }

            // Compaction walks the entities in order and keeps survivors in their original
            // relative order. This keeps _entityIds sorted, which every BinarySearch here and in
            // later calls depends on. Since write never exceeds index, each survivor is copied
            // onto a slot that has already been visited, so no unvisited entry is overwritten. For
            // example, counts [2, 0, 1] release entity 1, copy entry 2 into slot 1, and leave 2
            // entities.
            var write = 0;
            // With _entityCount at zero the body never runs and write stays zero, so an empty set
            // stays empty. useCount is read only below _entityCount, the same range that was
            // cleared or freshly allocated above.
            for (var index = 0; index < _entityCount; index++)
            {
                // Zero means no table holds this entity and no component references it. Only zero
                // versus non-zero matters here. The exact count, or an entity counted twice
                // through several references, has no effect.
                if (useCount[index] == 0)
                {
                    // The entity's data goes back to the pool before its slot can be overwritten
                    // by a later survivor. After this call it must not be reached through any
                    // other path.
                    _pools.Entity.Release(_entityData[index]);
                    // Skipping without advancing write leaves a gap that the next survivor fills.
                    // For example, counts [0, 3] release the entity in slot 0 and move slot 1's
                    // entry down into slot 0.
                    continue;
                }

                // Ids and data are moved together so that slot i in both arrays still describes
                // the same entity.
                _entityIds[write] = _entityIds[index];
                _entityData[write] = _entityData[index];
                // write counts the survivors so far, so after the loop it equals the number of
                // kept entities. With no zero counts, every entry is copied onto itself and write
                // ends equal to the old _entityCount.
                ++write;
            }

            // Slots from write onward keep whatever they held and lie outside the live range.
            // Everything that reads these arrays is bounded by _entityCount.
            _entityCount = write;
        }
    }
}
