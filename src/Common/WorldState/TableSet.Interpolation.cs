/*
 * Builds a display snapshot in one pass: the entity storage is resized and refilled with ts1's
 * ids, then every component table is handled in turn. Each table takes ts1's key set through
 * CopyIds, and its rows are then filled field by field. Entity references are resolved again
 * through this[...] against the ids written at the start, so entity objects from ts1 are not
 * carried into this snapshot. Only Transform reads ts2, blending angle and position with the
 * caller's weights. The id writes must come before every table loop, and each loop depends on
 * CopyIds ordering this table and ts1's table the same way.
 */
using System;
using Volatile;

#pragma warning disable CS1591

namespace Aftermath.Common.WorldState
{
    public sealed partial class TableSet
    {
        /// <summary>
        /// Builds this snapshot from ts1 and ts2 for display between two server updates. The entity
        /// list and every component table are taken from ts1 only. ts2 is read in one place: the
        /// Transform table, where positions and angles are mixed by w1 and w2. An entity or
        /// component that exists only in ts2 never appears here. Everything this instance held
        /// before the call is discarded, so it must not be ts1 or ts2 itself.
        /// </summary>
        public void Interpolate(TableSet ts1, float w1, TableSet ts2, float w2)
        {
            // Sizes the entity arrays to ts1's count and drops the old contents. This runs before
            // the id copies below, because they write up to index _entityCount - 1. If ts1 has
            // zero entities, both copies do nothing.
            DiscardAndResizeEntities(ts1._entityCount);

            // Ids are filled in before any component table is touched. The reference remapping
            // below finds entities in this snapshot by id through this[...], so this must come
            // first.
            for (int e = 0; e < ts1._entityCount; e++)
            {
                // _entityData is indexed by the same position as ts1._entityIds, so entity e here
                // sits at the same slot it held in ts1. The BlockCopy below writes the same ids
                // into _entityIds, so after both steps the two arrays agree for every index below
                // ts1._entityCount.
                _entityData[e].Id = ts1._entityIds[e];
            }

            // The byte count is 4 per entity, so this relies on each id taking 4 bytes. For
            // example, 3 entities give 12 bytes. Only the first ts1._entityCount ids are copied.
            // Slots past that keep whatever DiscardAndResizeEntities left.
            Buffer.BlockCopy(ts1._entityIds, 0, _entityIds, 0, 4 * ts1._entityCount);

            // This is the pattern used for every table. CopyIds makes this table hold the same
            // keys as the ts1 table. The loop then walks this table's enumerator and ts1's
            // ComponentValues side by side. That only lines up if CopyIds leaves both in the same
            // order and with the same count. The result of MoveNext is not checked, so a shorter
            // enumeration here would not be caught at this point.
            ActiveCharacterModifier.CopyIds(ts1.ActiveCharacterModifier);
            // The using block disposes this enumerator when the loop ends, including when an
            // assignment or a lookup throws part way through the table.
            using (var e_this = ActiveCharacterModifier.GetEnumerator())
            {
                // ComponentValues yields ts1's component objects themselves, while this table's
                // enumerator yields key/value pairs. That is why reads use kv_other.Field and
                // writes go through kv_this.Value.
                foreach (var kv_other in ts1.ActiveCharacterModifier.ComponentValues)
                {
                    e_this.MoveNext();
                    // Current is read only after MoveNext has moved onto a row, as the enumerator
                    // pattern requires. Reading it before the first MoveNext would not give a
                    // defined element.
                    var kv_this = e_this.Current;
                    // ModifierId is a plain value and is assigned as it is, without any lookup in
                    // this snapshot.
                    kv_this.Value.ModifierId = kv_other.ModifierId;
                    // Entity references are not copied as objects. They are looked up again by id
                    // in this snapshot, so the copy points to this snapshot's entities and not to
                    // ts1's. A null reference stays null. This lookup depends on the entity ids
                    // having been copied above.
                    if (kv_other.Subject == null)
                        kv_this.Value.Subject = null;
                    else
                        kv_this.Value.Subject = this[kv_other.Subject.Id];
                }
            }

            // Same shape as the character modifier table: ModifierId is copied, and Subject is
            // resolved through this snapshot or left null.
            ActiveWeaponModifier.CopyIds(ts1.ActiveWeaponModifier);
            using (var e_this = ActiveWeaponModifier.GetEnumerator())
            {
                foreach (var kv_other in ts1.ActiveWeaponModifier.ComponentValues)
                {
                    e_this.MoveNext();
                    var kv_this = e_this.Current;
                    kv_this.Value.ModifierId = kv_other.ModifierId;
                    // The null test comes before the lookup because Subject.Id cannot be read from
                    // a null reference. Without it, a modifier with no subject would throw here.
                    if (kv_other.Subject == null)
                        kv_this.Value.Subject = null;
                    else
                        kv_this.Value.Subject = this[kv_other.Subject.Id];
                }
            }

            // Eleven fields are carried across. None of them goes through this[...], so this loop
            // reads nothing from the id arrays filled above.
            AiBattleData.CopyIds(ts1.AiBattleData);
            using (var e_this = AiBattleData.GetEnumerator())
            {
                foreach (var kv_other in ts1.AiBattleData.ComponentValues)
                {
                    e_this.MoveNext();
                    var kv_this = e_this.Current;
                    // Here only value fields are copied. HuntTarget, ShootingTarget and
                    // IgnoredTarget are assigned as they are, with no lookup through this[...] as
                    // the entity fields elsewhere get.
                    kv_this.Value.AimMagnitudeCompressed = kv_other.AimMagnitudeCompressed;
                    // ConfigEntityId is copied as a number, like the other id-valued fields in
                    // this method.
                    kv_this.Value.ConfigEntityId = kv_other.ConfigEntityId;
                    // DoNothingUntil, IgnoredTargetUntil and LastTimeFoundPath keep ts1's time
                    // values exactly. None of them is shifted by w1 or w2.
                    kv_this.Value.DoNothingUntil = kv_other.DoNothingUntil;
                    kv_this.Value.HuntTarget = kv_other.HuntTarget;
                    kv_this.Value.IgnoredTarget = kv_other.IgnoredTarget;
                    kv_this.Value.IgnoredTargetUntil = kv_other.IgnoredTargetUntil;
                    kv_this.Value.IsThrowingNow = kv_other.IsThrowingNow;
                    kv_this.Value.LastTimeFoundPath = kv_other.LastTimeFoundPath;
                    kv_this.Value.ReachAngleToTarget = kv_other.ReachAngleToTarget;
                    kv_this.Value.ShootingTarget = kv_other.ShootingTarget;
                    kv_this.Value.ThrowingTime = kv_other.ThrowingTime;
                }
            }

            // This table has no field copy loop. Only the set of entities that have the component
            // is carried over from ts1. The same holds for every table below that has only a
            // CopyIds call.
            Aimable.CopyIds(ts1.Aimable);

            // ClientTime, Direction and WorldTime keep ts1's values whatever the weights are.
            // Direction is therefore not blended, while the Transform angle further down is.
            Aiming.CopyIds(ts1.Aiming);
            using (var e_this = Aiming.GetEnumerator())
            {
                foreach (var kv_other in ts1.Aiming.ComponentValues)
                {
                    e_this.MoveNext();
                    var kv_this = e_this.Current;
                    // ClientTime and WorldTime are copied as two separate values. Neither is
                    // derived from the other here.
                    kv_this.Value.ClientTime = kv_other.ClientTime;
                    kv_this.Value.Direction = kv_other.Direction;
                    kv_this.Value.WorldTime = kv_other.WorldTime;
                }
            }

            // A power-up's PickedUpAmmo and StatsId are ts1's values. An entity that has this
            // component only in ts2 is not present in this table at all.
            AmmoPowerUp.CopyIds(ts1.AmmoPowerUp);
            using (var e_this = AmmoPowerUp.GetEnumerator())
            {
                foreach (var kv_other in ts1.AmmoPowerUp.ComponentValues)
                {
                    e_this.MoveNext();
                    var kv_this = e_this.Current;
                    // PickedUpAmmo is copied as it is. Nothing here checks it against StatsId.
                    kv_this.Value.PickedUpAmmo = kv_other.PickedUpAmmo;
                    kv_this.Value.StatsId = kv_other.StatsId;
                }
            }

            // AmmoCount is the only field in this table.
            AmmoToAdd.CopyIds(ts1.AmmoToAdd);
            using (var e_this = AmmoToAdd.GetEnumerator())
            {
                foreach (var kv_other in ts1.AmmoToAdd.ComponentValues)
                {
                    e_this.MoveNext();
                    var kv_this = e_this.Current;
                    kv_this.Value.AmmoCount = kv_other.AmmoCount;
                }
            }

            // Both ids are numbers taken from ts1. If the entities they name are absent from this
            // snapshot, nothing here notices.
            AssistByKilling.CopyIds(ts1.AssistByKilling);
            using (var e_this = AssistByKilling.GetEnumerator())
            {
                foreach (var kv_other in ts1.AssistByKilling.ComponentValues)
                {
                    e_this.MoveNext();
                    var kv_this = e_this.Current;
                    // SourceId and TargetId are plain values copied from ts1, not looked up in
                    // this snapshot the way entity references are.
                    kv_this.Value.SourceId = kv_other.SourceId;
                    kv_this.Value.TargetId = kv_other.TargetId;
                }
            }

            // Only membership is copied: after this line, this table holds ts1's entity set for
            // the component and nothing else.
            AssistedAimingUser.CopyIds(ts1.AssistedAimingUser);

            // Time is copied as it is. Source and Target follow the usual lookup, with separate
            // null checks below.
            AssistTracking.CopyIds(ts1.AssistTracking);
            using (var e_this = AssistTracking.GetEnumerator())
            {
                foreach (var kv_other in ts1.AssistTracking.ComponentValues)
                {
                    e_this.MoveNext();
                    var kv_this = e_this.Current;
                    // Source and Target are each remapped on their own. Either one may be null
                    // while the other is set.
                    if (kv_other.Source == null)
                        kv_this.Value.Source = null;
                    else
                        kv_this.Value.Source = this[kv_other.Source.Id];
                    // Target is checked apart from Source, so a row with a null Source still gets
                    // its Target resolved.
                    if (kv_other.Target == null)
                        kv_this.Value.Target = null;
                    else
                        kv_this.Value.Target = this[kv_other.Target.Id];
                    // Time comes from ts1 and is not moved toward ts2.
                    kv_this.Value.Time = kv_other.Time;
                }
            }

            // DeltaTimeWithClient and LastInputTime are per-avatar timing values carried from ts1
            // unchanged.
            Avatar.CopyIds(ts1.Avatar);
            using (var e_this = Avatar.GetEnumerator())
            {
                foreach (var kv_other in ts1.Avatar.ComponentValues)
                {
                    e_this.MoveNext();
                    var kv_this = e_this.Current;
                    // DeltaTimeWithClient is assigned as stored. No offset between the two
                    // snapshots is applied to it.
                    kv_this.Value.DeltaTimeWithClient = kv_other.DeltaTimeWithClient;
                    kv_this.Value.LastInputTime = kv_other.LastInputTime;
                }
            }

            // BarrierFinishTime and BarrierLifetime keep ts1's values. Nothing here scales them by
            // the blend weights, so a barrier's remaining time reads the same for any w1 and w2.
            BarrierShield.CopyIds(ts1.BarrierShield);
            using (var e_this = BarrierShield.GetEnumerator())
            {
                foreach (var kv_other in ts1.BarrierShield.ComponentValues)
                {
                    e_this.MoveNext();
                    var kv_this = e_this.Current;
                    // BarrierDamageReductionPercent is copied as ts1 holds it. It is not limited
                    // to any range here.
                    kv_this.Value.BarrierDamageReductionPercent = kv_other.BarrierDamageReductionPercent;
                    kv_this.Value.BarrierFinishTime = kv_other.BarrierFinishTime;
                    kv_this.Value.BarrierLifetime = kv_other.BarrierLifetime;
                    kv_this.Value.BarrierRadius = kv_other.BarrierRadius;
                    // BlockedDamageByBarrier is a running figure taken from ts1. Anything ts2 adds
                    // to it is not reflected here.
                    kv_this.Value.BlockedDamageByBarrier = kv_other.BlockedDamageByBarrier;
                    // Owner is remapped through this snapshot, and the numeric barrier fields are
                    // copied from ts1 unchanged.
                    if (kv_other.Owner == null)
                        kv_this.Value.Owner = null;
                    else
                        kv_this.Value.Owner = this[kv_other.Owner.Id];
                }
            }

            // Beacon state (CaptureTeamId, ElapsedTime, StatsId, TeamId) is taken from ts1.
            // ElapsedTime is not advanced toward ts2, so capture progress holds ts1's value for
            // any weights.
            Beacon.CopyIds(ts1.Beacon);
            using (var e_this = Beacon.GetEnumerator())
            {
                foreach (var kv_other in ts1.Beacon.ComponentValues)
                {
                    e_this.MoveNext();
                    var kv_this = e_this.Current;
                    // CaptureTeamId and TeamId are separate fields and are copied independently.
                    // Nothing checks that they agree.
                    kv_this.Value.CaptureTeamId = kv_other.CaptureTeamId;
                    kv_this.Value.ElapsedTime = kv_other.ElapsedTime;
                    kv_this.Value.StatsId = kv_other.StatsId;
                    kv_this.Value.TeamId = kv_other.TeamId;
                }
            }

            // TeamId is the only field in this table.
            BeaconInvader.CopyIds(ts1.BeaconInvader);
            using (var e_this = BeaconInvader.GetEnumerator())
            {
                foreach (var kv_other in ts1.BeaconInvader.ComponentValues)
                {
                    e_this.MoveNext();
                    var kv_this = e_this.Current;
                    kv_this.Value.TeamId = kv_other.TeamId;
                }
            }

            // Membership only: an entity is marked here exactly when it has this component in ts1.
            Bot.CopyIds(ts1.Bot);

            // A weapon change has two references, From and To, and both must be resolved in this
            // snapshot.
            ChangeWeapon.CopyIds(ts1.ChangeWeapon);
            using (var e_this = ChangeWeapon.GetEnumerator())
            {
                foreach (var kv_other in ts1.ChangeWeapon.ComponentValues)
                {
                    e_this.MoveNext();
                    var kv_this = e_this.Current;
                    // From and To are both remapped by id. An entity with no weapon on one side
                    // keeps null there.
                    if (kv_other.From == null)
                        kv_this.Value.From = null;
                    else
                        kv_this.Value.From = this[kv_other.From.Id];
                    // To is looked up even when From was null, because the two checks are
                    // independent.
                    if (kv_other.To == null)
                        kv_this.Value.To = null;
                    else
                        kv_this.Value.To = this[kv_other.To.Id];
                }
            }

            // ToAngle is the only field, and it is copied as a raw value with no wrapping of the
            // kind applied to the Transform angle.
            CharacterRotation.CopyIds(ts1.CharacterRotation);
            using (var e_this = CharacterRotation.GetEnumerator())
            {
                foreach (var kv_other in ts1.CharacterRotation.ComponentValues)
                {
                    e_this.MoveNext();
                    var kv_this = e_this.Current;
                    // ToAngle is taken from ts1 only. It is not mixed like the Transform angle.
                    kv_this.Value.ToAngle = kv_other.ToAngle;
                }
            }

            // Thirty-one fields are listed by hand. The grenade-related values here are copied
            // separately from the GrenadeStats table further down, so the two tables can disagree
            // if their ts1 values do.
            CharacterStats.CopyIds(ts1.CharacterStats);
            using (var e_this = CharacterStats.GetEnumerator())
            {
                foreach (var kv_other in ts1.CharacterStats.ComponentValues)
                {
                    e_this.MoveNext();
                    var kv_this = e_this.Current;
                    // ExitFromInvisibilityTime and Invisible are copied independently. Nothing
                    // here keeps them in step with each other.
                    kv_this.Value.ExitFromInvisibilityTime = kv_other.ExitFromInvisibilityTime;
                    kv_this.Value.GrenadeBarrierDamageReduction = kv_other.GrenadeBarrierDamageReduction;
                    kv_this.Value.GrenadeBarrierLifetime = kv_other.GrenadeBarrierLifetime;
                    kv_this.Value.GrenadeBarrierMode = kv_other.GrenadeBarrierMode;
                    kv_this.Value.GrenadeContactExplosingMode = kv_other.GrenadeContactExplosingMode;
                    kv_this.Value.GrenadeCooldownTime = kv_other.GrenadeCooldownTime;
                    kv_this.Value.GrenadeExplosingDamageMode = kv_other.GrenadeExplosingDamageMode;
                    kv_this.Value.GrenadeExplosingMaxDamage = kv_other.GrenadeExplosingMaxDamage;
                    kv_this.Value.GrenadeExplosingMinDamage = kv_other.GrenadeExplosingMinDamage;
                    kv_this.Value.GrenadeExplosingRadius = kv_other.GrenadeExplosingRadius;
                    kv_this.Value.GrenadeExplosingTime = kv_other.GrenadeExplosingTime;
                    kv_this.Value.GrenadeHealLifetime = kv_other.GrenadeHealLifetime;
                    kv_this.Value.GrenadeHealMode = kv_other.GrenadeHealMode;
                    kv_this.Value.GrenadeHealStrength = kv_other.GrenadeHealStrength;
                    kv_this.Value.GrenadeThrowingTime = kv_other.GrenadeThrowingTime;
                    kv_this.Value.HealRadius = kv_other.HealRadius;
                    kv_this.Value.HealSpeed = kv_other.HealSpeed;
                    kv_this.Value.InvisibilityCooldownTime = kv_other.InvisibilityCooldownTime;
                    // Invisible is copied as a flag from ts1. It is also separate from membership
                    // in the Invisible table below, which is handled on its own.
                    kv_this.Value.Invisible = kv_other.Invisible;
                    // MaxHealth and MaxShield are stat values. The Health and Shield tables
                    // further down carry their own Max fields, and those are copied separately.
                    kv_this.Value.MaxHealth = kv_other.MaxHealth;
                    kv_this.Value.MaxShield = kv_other.MaxShield;
                    kv_this.Value.RegenerationDelay = kv_other.RegenerationDelay;
                    kv_this.Value.RegenerationSpeed = kv_other.RegenerationSpeed;
                    kv_this.Value.ReviveTimeSeconds = kv_other.ReviveTimeSeconds;
                    kv_this.Value.RunSpeed = kv_other.RunSpeed;
                    kv_this.Value.ShieldGainAssist = kv_other.ShieldGainAssist;
                    kv_this.Value.ShieldGainKill = kv_other.ShieldGainKill;
                    kv_this.Value.SwitchFromGrenadeTime = kv_other.SwitchFromGrenadeTime;
                    kv_this.Value.SwitchToGrenadeTime = kv_other.SwitchToGrenadeTime;
                    kv_this.Value.TurnSpeed = kv_other.TurnSpeed;
                    kv_this.Value.WalkSpeed = kv_other.WalkSpeed;
                }
            }

            // Charge progress is a single value from ts1. It is not blended toward ts2.
            ClientWeaponChargeProgress.CopyIds(ts1.ClientWeaponChargeProgress);
            using (var e_this = ClientWeaponChargeProgress.GetEnumerator())
            {
                foreach (var kv_other in ts1.ClientWeaponChargeProgress.ComponentValues)
                {
                    e_this.MoveNext();
                    var kv_this = e_this.Current;
                    kv_this.Value.Progress = kv_other.Progress;
                }
            }

            // Target is the only reference in this table. The null check keeps rows with no
            // current target valid.
            CurrentTarget.CopyIds(ts1.CurrentTarget);
            using (var e_this = CurrentTarget.GetEnumerator())
            {
                foreach (var kv_other in ts1.CurrentTarget.ComponentValues)
                {
                    e_this.MoveNext();
                    var kv_this = e_this.Current;
                    // CloseCombat and FinishTime are assigned before the Target lookup. The order
                    // does not matter, because each field is written once from ts1.
                    kv_this.Value.CloseCombat = kv_other.CloseCombat;
                    kv_this.Value.FinishTime = kv_other.FinishTime;
                    // Target is looked up in this snapshot. CloseCombat and FinishTime come from
                    // ts1.
                    if (kv_other.Target == null)
                        kv_this.Value.Target = null;
                    else
                        kv_this.Value.Target = this[kv_other.Target.Id];
                }
            }

            // Trigger is plain state from ts1. Weapon is resolved to the weapon entity held by
            // this snapshot.
            CurrentWeapon.CopyIds(ts1.CurrentWeapon);
            using (var e_this = CurrentWeapon.GetEnumerator())
            {
                foreach (var kv_other in ts1.CurrentWeapon.ComponentValues)
                {
                    e_this.MoveNext();
                    var kv_this = e_this.Current;
                    // Trigger is assigned before the Weapon lookup, so if the lookup throws, this
                    // row's Trigger has already been set.
                    kv_this.Value.Trigger = kv_other.Trigger;
                    // Weapon is remapped so that it points at this snapshot's weapon entity.
                    if (kv_other.Weapon == null)
                        kv_this.Value.Weapon = null;
                    else
                        kv_this.Value.Weapon = this[kv_other.Weapon.Id];
                }
            }

            // Damage mixes value fields (AbsorbedByShield, DamageProgress, DamageType, Grenade,
            // Total, WeaponInstanceId) with three references. Only the references need this
            // snapshot's ids.
            Damage.CopyIds(ts1.Damage);
            using (var e_this = Damage.GetEnumerator())
            {
                foreach (var kv_other in ts1.Damage.ComponentValues)
                {
                    e_this.MoveNext();
                    var kv_this = e_this.Current;
                    // AbsorbedByShield and Total are both copied from ts1, so their relation is
                    // exactly as it was in ts1.
                    kv_this.Value.AbsorbedByShield = kv_other.AbsorbedByShield;
                    kv_this.Value.DamageProgress = kv_other.DamageProgress;
                    kv_this.Value.DamageType = kv_other.DamageType;
                    // Grenade is copied as it stands, without the lookup that Medium, Source and
                    // Victim get. It is handled like the value fields.
                    kv_this.Value.Grenade = kv_other.Grenade;
                    // Damage has three entity references: Medium, Source and Victim. Each is
                    // remapped by id, and each may be null on its own. SourcePosition is copied
                    // from ts1 and is not mixed.
                    if (kv_other.Medium == null)
                        kv_this.Value.Medium = null;
                    else
                        kv_this.Value.Medium = this[kv_other.Medium.Id];
                    if (kv_other.Source == null)
                        kv_this.Value.Source = null;
                    else
                        kv_this.Value.Source = this[kv_other.Source.Id];
                    kv_this.Value.SourcePosition = kv_other.SourcePosition;
                    kv_this.Value.Total = kv_other.Total;
                    if (kv_other.Victim == null)
                        kv_this.Value.Victim = null;
                    else
                        kv_this.Value.Victim = this[kv_other.Victim.Id];
                    // WeaponInstanceId is a number copied as it is. It is not checked against
                    // Medium.
                    kv_this.Value.WeaponInstanceId = kv_other.WeaponInstanceId;
                }
            }

            // Only Victim is carried over, and it is resolved by id like the other references.
            DamageAiInfo.CopyIds(ts1.DamageAiInfo);
            using (var e_this = DamageAiInfo.GetEnumerator())
            {
                foreach (var kv_other in ts1.DamageAiInfo.ComponentValues)
                {
                    e_this.MoveNext();
                    var kv_this = e_this.Current;
                    if (kv_other.Victim == null)
                        kv_this.Value.Victim = null;
                    else
                        kv_this.Value.Victim = this[kv_other.Victim.Id];
                }
            }

            // DamageMarker has the same three fields as AssistTracking: Source and Target are
            // looked up, and Time is copied.
            DamageMarker.CopyIds(ts1.DamageMarker);
            using (var e_this = DamageMarker.GetEnumerator())
            {
                foreach (var kv_other in ts1.DamageMarker.ComponentValues)
                {
                    e_this.MoveNext();
                    var kv_this = e_this.Current;
                    if (kv_other.Source == null)
                        kv_this.Value.Source = null;
                    else
                        kv_this.Value.Source = this[kv_other.Source.Id];
                    // Target's null check is independent of Source, so either one can be absent.
                    if (kv_other.Target == null)
                        kv_this.Value.Target = null;
                    else
                        kv_this.Value.Target = this[kv_other.Target.Id];
                    kv_this.Value.Time = kv_other.Time;
                }
            }

            // CreatedTime, Damage, DamageProgress and DamageType come from ts1. A damage number's
            // age is therefore measured from ts1's CreatedTime.
            DamageNumber.CopyIds(ts1.DamageNumber);
            using (var e_this = DamageNumber.GetEnumerator())
            {
                foreach (var kv_other in ts1.DamageNumber.ComponentValues)
                {
                    e_this.MoveNext();
                    var kv_this = e_this.Current;
                    kv_this.Value.CreatedTime = kv_other.CreatedTime;
                    kv_this.Value.Damage = kv_other.Damage;
                    kv_this.Value.DamageProgress = kv_other.DamageProgress;
                    kv_this.Value.DamageType = kv_other.DamageType;
                    // Source and Target are remapped separately. The numeric fields are ts1's
                    // values.
                    if (kv_other.Source == null)
                        kv_this.Value.Source = null;
                    else
                        kv_this.Value.Source = this[kv_other.Source.Id];
                    if (kv_other.Target == null)
                        kv_this.Value.Target = null;
                    else
                        kv_this.Value.Target = this[kv_other.Target.Id];
                }
            }

            // Membership only. The same holds for the three destroy tables that follow.
            DeleteActiveModifiers.CopyIds(ts1.DeleteActiveModifiers);

            DestroyAmmoPowerUp.CopyIds(ts1.DestroyAmmoPowerUp);

            DestroyCharacter.CopyIds(ts1.DestroyCharacter);

            DestroyExplosiveBarrel.CopyIds(ts1.DestroyExplosiveBarrel);

            // Collider shape (Height, RaycastRadius, Size) is taken from ts1. Only the Transform
            // position is blended, so the shape moves with the mixed position but does not change
            // size between updates.
            DynamicBoxCollider.CopyIds(ts1.DynamicBoxCollider);
            using (var e_this = DynamicBoxCollider.GetEnumerator())
            {
                foreach (var kv_other in ts1.DynamicBoxCollider.ComponentValues)
                {
                    e_this.MoveNext();
                    var kv_this = e_this.Current;
                    // Height is copied for the box collider, and separately for the circle
                    // collider below, so an entity with both keeps two independent values.
                    kv_this.Value.Height = kv_other.Height;
                    kv_this.Value.RaycastRadius = kv_other.RaycastRadius;
                    kv_this.Value.Size = kv_other.Size;
                }
            }

            // Height and Radius from ts1. The radius is not scaled or mixed.
            DynamicCircleCollider.CopyIds(ts1.DynamicCircleCollider);
            using (var e_this = DynamicCircleCollider.GetEnumerator())
            {
                foreach (var kv_other in ts1.DynamicCircleCollider.ComponentValues)
                {
                    e_this.MoveNext();
                    var kv_this = e_this.Current;
                    kv_this.Value.Height = kv_other.Height;
                    kv_this.Value.Radius = kv_other.Radius;
                }
            }

            // Membership only: the barrel marker set matches ts1.
            ExplosiveBarrel.CopyIds(ts1.ExplosiveBarrel);

            // DeleteOnThisTick is a flag copied exactly, so it reads the same here as in ts1.
            ExtinguishBurning.CopyIds(ts1.ExtinguishBurning);
            using (var e_this = ExtinguishBurning.GetEnumerator())
            {
                foreach (var kv_other in ts1.ExtinguishBurning.ComponentValues)
                {
                    e_this.MoveNext();
                    var kv_this = e_this.Current;
                    // TargetId is copied as a value, with no lookup.
                    kv_this.Value.DeleteOnThisTick = kv_other.DeleteOnThisTick;
                    kv_this.Value.TargetId = kv_other.TargetId;
                }
            }

            // FloatingMessage keeps ts1's Time and Type, so a message shows the same age and kind
            // at any blend weight.
            FloatingMessage.CopyIds(ts1.FloatingMessage);
            using (var e_this = FloatingMessage.GetEnumerator())
            {
                foreach (var kv_other in ts1.FloatingMessage.ComponentValues)
                {
                    e_this.MoveNext();
                    var kv_this = e_this.Current;
                    // Owner is remapped. Time and Type come from ts1.
                    if (kv_other.Owner == null)
                        kv_this.Value.Owner = null;
                    else
                        kv_this.Value.Owner = this[kv_other.Owner.Id];
                    kv_this.Value.Time = kv_other.Time;
                    kv_this.Value.Type = kv_other.Type;
                }
            }

            // Type is copied after the Initiator lookup. Neither field depends on the other here.
            GameplayEvent.CopyIds(ts1.GameplayEvent);
            using (var e_this = GameplayEvent.GetEnumerator())
            {
                foreach (var kv_other in ts1.GameplayEvent.ComponentValues)
                {
                    e_this.MoveNext();
                    var kv_this = e_this.Current;
                    // Initiator is remapped by id, and a null Initiator stays null.
                    if (kv_other.Initiator == null)
                        kv_this.Value.Initiator = null;
                    else
                        kv_this.Value.Initiator = this[kv_other.Initiator.Id];
                    kv_this.Value.Type = kv_other.Type;
                }
            }

            // InvisibilityEndTime and IsInHidingZone are copied independently from ts1.
            Ghost.CopyIds(ts1.Ghost);
            using (var e_this = Ghost.GetEnumerator())
            {
                foreach (var kv_other in ts1.Ghost.ComponentValues)
                {
                    e_this.MoveNext();
                    var kv_this = e_this.Current;
                    kv_this.Value.InvisibilityEndTime = kv_other.InvisibilityEndTime;
                    kv_this.Value.IsInHidingZone = kv_other.IsInHidingZone;
                }
            }

            // EndTime is a single time value taken from ts1.
            GhostAbilityLock.CopyIds(ts1.GhostAbilityLock);
            using (var e_this = GhostAbilityLock.GetEnumerator())
            {
                foreach (var kv_other in ts1.GhostAbilityLock.ComponentValues)
                {
                    e_this.MoveNext();
                    var kv_this = e_this.Current;
                    kv_this.Value.EndTime = kv_other.EndTime;
                }
            }

            // Owner is the only field in the Grenade table.
            Grenade.CopyIds(ts1.Grenade);
            using (var e_this = Grenade.GetEnumerator())
            {
                foreach (var kv_other in ts1.Grenade.ComponentValues)
                {
                    e_this.MoveNext();
                    var kv_this = e_this.Current;
                    // Owner is remapped so that a grenade refers to this snapshot's entity.
                    if (kv_other.Owner == null)
                        kv_this.Value.Owner = null;
                    else
                        kv_this.Value.Owner = this[kv_other.Owner.Id];
                }
            }

            // The collision point is a stored Position from ts1, separate from any Transform row
            // the same entity may have.
            GrenadeCollision.CopyIds(ts1.GrenadeCollision);
            using (var e_this = GrenadeCollision.GetEnumerator())
            {
                foreach (var kv_other in ts1.GrenadeCollision.ComponentValues)
                {
                    e_this.MoveNext();
                    var kv_this = e_this.Current;
                    // The collision Position is taken from ts1 only. It is not mixed.
                    kv_this.Value.Position = kv_other.Position;
                }
            }

            // EndTime for the cooldown comes from ts1.
            GrenadeCooldown.CopyIds(ts1.GrenadeCooldown);
            using (var e_this = GrenadeCooldown.GetEnumerator())
            {
                foreach (var kv_other in ts1.GrenadeCooldown.ComponentValues)
                {
                    e_this.MoveNext();
                    var kv_this = e_this.Current;
                    kv_this.Value.EndTime = kv_other.EndTime;
                }
            }

            // An exploding grenade keeps its owner link and a fixed Position.
            GrenadeExplosing.CopyIds(ts1.GrenadeExplosing);
            using (var e_this = GrenadeExplosing.GetEnumerator())
            {
                foreach (var kv_other in ts1.GrenadeExplosing.ComponentValues)
                {
                    e_this.MoveNext();
                    var kv_this = e_this.Current;
                    // Owner is remapped. Position is ts1's value, because only Transform is
                    // blended.
                    if (kv_other.Owner == null)
                        kv_this.Value.Owner = null;
                    else
                        kv_this.Value.Owner = this[kv_other.Owner.Id];
                    // Position here is this component's own field, not the Transform position. It
                    // stays at ts1's value even when the entity's Transform is blended.
                    kv_this.Value.Position = kv_other.Position;
                }
            }

            // StartTime is the only field. The time left is not recomputed here.
            GrenadeExplosingTimer.CopyIds(ts1.GrenadeExplosingTimer);
            using (var e_this = GrenadeExplosingTimer.GetEnumerator())
            {
                foreach (var kv_other in ts1.GrenadeExplosingTimer.ComponentValues)
                {
                    e_this.MoveNext();
                    var kv_this = e_this.Current;
                    kv_this.Value.StartTime = kv_other.StartTime;
                }
            }

            // AimMagnitudeCompressed, Angle and GrenadeInCanceArea come from ts1. Angle is not
            // wrapped or mixed the way the Transform angle is.
            GrenadeInHand.CopyIds(ts1.GrenadeInHand);
            using (var e_this = GrenadeInHand.GetEnumerator())
            {
                foreach (var kv_other in ts1.GrenadeInHand.ComponentValues)
                {
                    e_this.MoveNext();
                    var kv_this = e_this.Current;
                    kv_this.Value.AimMagnitudeCompressed = kv_other.AimMagnitudeCompressed;
                    kv_this.Value.Angle = kv_other.Angle;
                    // GrenadeInCanceArea is copied under its name as it stands.
                    kv_this.Value.GrenadeInCanceArea = kv_other.GrenadeInCanceArea;
                }
            }

            // Height, Velocity and VerticalVelocity are ts1's values.
            GrenadeMovement.CopyIds(ts1.GrenadeMovement);
            using (var e_this = GrenadeMovement.GetEnumerator())
            {
                foreach (var kv_other in ts1.GrenadeMovement.ComponentValues)
                {
                    e_this.MoveNext();
                    var kv_this = e_this.Current;
                    // Height and the velocities come from ts1. Grenade flight is not mixed between
                    // the snapshots here.
                    kv_this.Value.Height = kv_other.Height;
                    // Velocity is copied as one value and VerticalVelocity separately. Neither is
                    // combined with the Transform blend.
                    kv_this.Value.Velocity = kv_other.Velocity;
                    kv_this.Value.VerticalVelocity = kv_other.VerticalVelocity;
                }
            }

            // Twelve grenade stats, copied one to one. These names also appear in CharacterStats,
            // but the two tables are filled from their own ts1 rows.
            GrenadeStats.CopyIds(ts1.GrenadeStats);
            using (var e_this = GrenadeStats.GetEnumerator())
            {
                foreach (var kv_other in ts1.GrenadeStats.ComponentValues)
                {
                    e_this.MoveNext();
                    var kv_this = e_this.Current;
                    kv_this.Value.GrenadeBarrierDamageReduction = kv_other.GrenadeBarrierDamageReduction;
                    kv_this.Value.GrenadeBarrierLifetime = kv_other.GrenadeBarrierLifetime;
                    kv_this.Value.GrenadeBarrierMode = kv_other.GrenadeBarrierMode;
                    kv_this.Value.GrenadeContactExplosingMode = kv_other.GrenadeContactExplosingMode;
                    kv_this.Value.GrenadeExplosingDamageMode = kv_other.GrenadeExplosingDamageMode;
                    kv_this.Value.GrenadeExplosingMaxDamage = kv_other.GrenadeExplosingMaxDamage;
                    kv_this.Value.GrenadeExplosingMinDamage = kv_other.GrenadeExplosingMinDamage;
                    kv_this.Value.GrenadeExplosingRadius = kv_other.GrenadeExplosingRadius;
                    kv_this.Value.GrenadeExplosingTime = kv_other.GrenadeExplosingTime;
                    kv_this.Value.GrenadeHealLifetime = kv_other.GrenadeHealLifetime;
                    kv_this.Value.GrenadeHealMode = kv_other.GrenadeHealMode;
                    kv_this.Value.GrenadeHealStrength = kv_other.GrenadeHealStrength;
                }
            }

            // Hp is copied, and Source and Target are resolved through this snapshot.
            Heal.CopyIds(ts1.Heal);
            using (var e_this = Heal.GetEnumerator())
            {
                foreach (var kv_other in ts1.Heal.ComponentValues)
                {
                    e_this.MoveNext();
                    var kv_this = e_this.Current;
                    kv_this.Value.Hp = kv_other.Hp;
                    // Source and Target are remapped by id, and either one may be null.
                    if (kv_other.Source == null)
                        kv_this.Value.Source = null;
                    else
                        kv_this.Value.Source = this[kv_other.Source.Id];
                    if (kv_other.Target == null)
                        kv_this.Value.Target = null;
                    else
                        kv_this.Value.Target = this[kv_other.Target.Id];
                }
            }

            // Membership only.
            Healable.CopyIds(ts1.Healable);

            // HealRadius, HealSpeed and StartHealTick come from ts1. StartHealTick is copied as
            // stored and not adjusted.
            Healer.CopyIds(ts1.Healer);
            using (var e_this = Healer.GetEnumerator())
            {
                foreach (var kv_other in ts1.Healer.ComponentValues)
                {
                    e_this.MoveNext();
                    var kv_this = e_this.Current;
                    kv_this.Value.HealRadius = kv_other.HealRadius;
                    kv_this.Value.HealSpeed = kv_other.HealSpeed;
                    kv_this.Value.StartHealTick = kv_other.StartHealTick;
                }
            }

            // HealingFinishTime, HealingLifetime, HealingPerSecond, HealingRadius and IsHealedOnce
            // are copied as they are.
            HealingPool.CopyIds(ts1.HealingPool);
            using (var e_this = HealingPool.GetEnumerator())
            {
                foreach (var kv_other in ts1.HealingPool.ComponentValues)
                {
                    e_this.MoveNext();
                    var kv_this = e_this.Current;
                    kv_this.Value.HealingFinishTime = kv_other.HealingFinishTime;
                    kv_this.Value.HealingLifetime = kv_other.HealingLifetime;
                    kv_this.Value.HealingPerSecond = kv_other.HealingPerSecond;
                    kv_this.Value.HealingRadius = kv_other.HealingRadius;
                    // IsHealedOnce is a flag taken from ts1, so whether the pool has already
                    // healed is decided by ts1 alone.
                    kv_this.Value.IsHealedOnce = kv_other.IsHealedOnce;
                    // Owner is remapped. The timing and strength fields come from ts1.
                    if (kv_other.Owner == null)
                        kv_this.Value.Owner = null;
                    else
                        kv_this.Value.Owner = this[kv_other.Owner.Id];
                }
            }

            // Hp, Max, LastDamageTime and DisplayPercent are carried from ts1 as a group, so they
            // stay consistent with one another as ts1 had them.
            Health.CopyIds(ts1.Health);
            using (var e_this = Health.GetEnumerator())
            {
                foreach (var kv_other in ts1.Health.ComponentValues)
                {
                    e_this.MoveNext();
                    var kv_this = e_this.Current;
                    // All health values, including DisplayPercent, come from ts1. They are not
                    // mixed toward ts2.
                    kv_this.Value.DisplayPercent = kv_other.DisplayPercent;
                    kv_this.Value.Hp = kv_other.Hp;
                    kv_this.Value.LastDamageTime = kv_other.LastDamageTime;
                    kv_this.Value.Max = kv_other.Max;
                }
            }

            // HostilityLayer is copied as a value.
            HostilityGroup.CopyIds(ts1.HostilityGroup);
            using (var e_this = HostilityGroup.GetEnumerator())
            {
                foreach (var kv_other in ts1.HostilityGroup.ComponentValues)
                {
                    e_this.MoveNext();
                    var kv_this = e_this.Current;
                    kv_this.Value.HostilityLayer = kv_other.HostilityLayer;
                }
            }

            // Membership only.
            InsideInSteam.CopyIds(ts1.InsideInSteam);

            // FadeTime is the only field.
            Invincibility.CopyIds(ts1.Invincibility);
            using (var e_this = Invincibility.GetEnumerator())
            {
                foreach (var kv_other in ts1.Invincibility.ComponentValues)
                {
                    e_this.MoveNext();
                    var kv_this = e_this.Current;
                    kv_this.Value.FadeTime = kv_other.FadeTime;
                }
            }

            // Membership only. This table is separate from the Invisible field in CharacterStats
            // above.
            Invisible.CopyIds(ts1.Invisible);

            // Kill has the same reference layout as Damage: Grenade is copied, and Medium, Source
            // and Target are looked up.
            Kill.CopyIds(ts1.Kill);
            using (var e_this = Kill.GetEnumerator())
            {
                foreach (var kv_other in ts1.Kill.ComponentValues)
                {
                    e_this.MoveNext();
                    var kv_this = e_this.Current;
                    // Grenade is assigned directly, like the value fields, without a lookup.
                    kv_this.Value.Grenade = kv_other.Grenade;
                    // Kill has three entity references: Medium, Source and Target. Each is
                    // remapped on its own. Time and WeaponInstanceId are copied as they are.
                    if (kv_other.Medium == null)
                        kv_this.Value.Medium = null;
                    else
                        kv_this.Value.Medium = this[kv_other.Medium.Id];
                    if (kv_other.Source == null)
                        kv_this.Value.Source = null;
                    else
                        kv_this.Value.Source = this[kv_other.Source.Id];
                    if (kv_other.Target == null)
                        kv_this.Value.Target = null;
                    else
                        kv_this.Value.Target = this[kv_other.Target.Id];
                    kv_this.Value.Time = kv_other.Time;
                    // WeaponInstanceId is a plain value.
                    kv_this.Value.WeaponInstanceId = kv_other.WeaponInstanceId;
                }
            }

            // The direction vector is copied from ts1 and not blended.
            LastDamageDirection.CopyIds(ts1.LastDamageDirection);
            using (var e_this = LastDamageDirection.GetEnumerator())
            {
                foreach (var kv_other in ts1.LastDamageDirection.ComponentValues)
                {
                    e_this.MoveNext();
                    var kv_this = e_this.Current;
                    kv_this.Value.LastDamageDirectionVector = kv_other.LastDamageDirectionVector;
                }
            }

            // A line-of-sight row stores two avatar ids as numbers.
            LineOfSight.CopyIds(ts1.LineOfSight);
            using (var e_this = LineOfSight.GetEnumerator())
            {
                foreach (var kv_other in ts1.LineOfSight.ComponentValues)
                {
                    e_this.MoveNext();
                    var kv_this = e_this.Current;
                    // Avatar1Id and Avatar2Id are values copied from ts1, not references looked up
                    // in this snapshot.
                    kv_this.Value.Avatar1Id = kv_other.Avatar1Id;
                    kv_this.Value.Avatar2Id = kv_other.Avatar2Id;
                }
            }

            // Membership only.
            MatchResult.CopyIds(ts1.MatchResult);

            // Position is blended in Transform below, but Velocity here stays at ts1's value, so
            // it does not match the mixed motion between updates.
            Movement.CopyIds(ts1.Movement);
            using (var e_this = Movement.GetEnumerator())
            {
                foreach (var kv_other in ts1.Movement.ComponentValues)
                {
                    e_this.MoveNext();
                    var kv_this = e_this.Current;
                    // Velocity is taken from ts1 only. It is not blended with ts2.
                    kv_this.Value.Velocity = kv_other.Velocity;
                }
            }

            // The exact-movement velocity is copied from ts1, like Movement.
            MovementExact.CopyIds(ts1.MovementExact);
            using (var e_this = MovementExact.GetEnumerator())
            {
                foreach (var kv_other in ts1.MovementExact.ComponentValues)
                {
                    e_this.MoveNext();
                    var kv_this = e_this.Current;
                    kv_this.Value.Velocity = kv_other.Velocity;
                }
            }

            // CollisionLayer is a value copied from ts1.
            PhysicsDynamicBody.CopyIds(ts1.PhysicsDynamicBody);
            using (var e_this = PhysicsDynamicBody.GetEnumerator())
            {
                foreach (var kv_other in ts1.PhysicsDynamicBody.ComponentValues)
                {
                    e_this.MoveNext();
                    var kv_this = e_this.Current;
                    kv_this.Value.CollisionLayer = kv_other.CollisionLayer;
                }
            }

            // Membership only.
            Pickuper.CopyIds(ts1.Pickuper);

            // Inside this class the name Random refers to this table, not to System.Random,
            // because member lookup finds the class member before the using directive is
            // consulted.
            Random.CopyIds(ts1.Random);
            using (var e_this = Random.GetEnumerator())
            {
                foreach (var kv_other in ts1.Random.ComponentValues)
                {
                    e_this.MoveNext();
                    var kv_this = e_this.Current;
                    // The S0 and S1 state is copied exactly, so this snapshot holds the same state
                    // as ts1.
                    kv_this.Value.S0 = kv_other.S0;
                    kv_this.Value.S1 = kv_other.S1;
                }
            }

            Regeneration.CopyIds(ts1.Regeneration);

            // RequestTime and Time are copied as two separate time values.
            RequestAvatarSpawn.CopyIds(ts1.RequestAvatarSpawn);
            using (var e_this = RequestAvatarSpawn.GetEnumerator())
            {
                foreach (var kv_other in ts1.RequestAvatarSpawn.ComponentValues)
                {
                    e_this.MoveNext();
                    var kv_this = e_this.Current;
                    kv_this.Value.RequestTime = kv_other.RequestTime;
                    kv_this.Value.Time = kv_other.Time;
                }
            }

            // AmmoPowerUpStatsId and Time come from ts1.
            RequestSpawnAmmoPowerUp.CopyIds(ts1.RequestSpawnAmmoPowerUp);
            using (var e_this = RequestSpawnAmmoPowerUp.GetEnumerator())
            {
                foreach (var kv_other in ts1.RequestSpawnAmmoPowerUp.ComponentValues)
                {
                    e_this.MoveNext();
                    var kv_this = e_this.Current;
                    kv_this.Value.AmmoPowerUpStatsId = kv_other.AmmoPowerUpStatsId;
                    kv_this.Value.Time = kv_other.Time;
                }
            }

            // BarrelStatsId and Time come from ts1.
            RequestSpawnBarrel.CopyIds(ts1.RequestSpawnBarrel);
            using (var e_this = RequestSpawnBarrel.GetEnumerator())
            {
                foreach (var kv_other in ts1.RequestSpawnBarrel.ComponentValues)
                {
                    e_this.MoveNext();
                    var kv_this = e_this.Current;
                    kv_this.Value.BarrelStatsId = kv_other.BarrelStatsId;
                    kv_this.Value.Time = kv_other.Time;
                }
            }

            // Kills, Deaths and Assists are ts1's counts. Score changes that appear only in ts2 do
            // not show here.
            Score.CopyIds(ts1.Score);
            using (var e_this = Score.GetEnumerator())
            {
                foreach (var kv_other in ts1.Score.ComponentValues)
                {
                    e_this.MoveNext();
                    var kv_this = e_this.Current;
                    kv_this.Value.Assists = kv_other.Assists;
                    kv_this.Value.Deaths = kv_other.Deaths;
                    kv_this.Value.Kills = kv_other.Kills;
                }
            }

            // Current is the selected slot in ts1.
            SelectedWeaponSlot.CopyIds(ts1.SelectedWeaponSlot);
            using (var e_this = SelectedWeaponSlot.GetEnumerator())
            {
                foreach (var kv_other in ts1.SelectedWeaponSlot.ComponentValues)
                {
                    e_this.MoveNext();
                    var kv_this = e_this.Current;
                    kv_this.Value.Current = kv_other.Current;
                }
            }

            // Membership only.
            SelectingTarget.CopyIds(ts1.SelectingTarget);

            // Max is copied along with Ap and DisplayPercent, so the shield bar matches ts1 for
            // any weights.
            Shield.CopyIds(ts1.Shield);
            using (var e_this = Shield.GetEnumerator())
            {
                foreach (var kv_other in ts1.Shield.ComponentValues)
                {
                    e_this.MoveNext();
                    var kv_this = e_this.Current;
                    // Ap and DisplayPercent come from ts1. They are not mixed.
                    kv_this.Value.Ap = kv_other.Ap;
                    kv_this.Value.DisplayPercent = kv_other.DisplayPercent;
                    kv_this.Value.Max = kv_other.Max;
                }
            }

            // StartTime is the only field.
            ShieldRegenerationEvent.CopyIds(ts1.ShieldRegenerationEvent);
            using (var e_this = ShieldRegenerationEvent.GetEnumerator())
            {
                foreach (var kv_other in ts1.ShieldRegenerationEvent.ComponentValues)
                {
                    e_this.MoveNext();
                    var kv_this = e_this.Current;
                    kv_this.Value.StartTime = kv_other.StartTime;
                }
            }

            // Membership only.
            ShootRequest.CopyIds(ts1.ShootRequest);

            // IsShooting, ShotPlayerWorldTime and ShotTime are value fields from ts1.
            Shot.CopyIds(ts1.Shot);
            using (var e_this = Shot.GetEnumerator())
            {
                foreach (var kv_other in ts1.Shot.ComponentValues)
                {
                    e_this.MoveNext();
                    var kv_this = e_this.Current;
                    kv_this.Value.IsShooting = kv_other.IsShooting;
                    // ShooterId is copied as a value. Target is remapped through this snapshot.
                    kv_this.Value.ShooterId = kv_other.ShooterId;
                    // ShotPlayerWorldTime and ShotTime are copied as separate values. Neither is
                    // derived from the other here.
                    kv_this.Value.ShotPlayerWorldTime = kv_other.ShotPlayerWorldTime;
                    kv_this.Value.ShotTime = kv_other.ShotTime;
                    if (kv_other.Target == null)
                        kv_this.Value.Target = null;
                    else
                        kv_this.Value.Target = this[kv_other.Target.Id];
                }
            }

            // DamageChargeProgress, DamageType and Value are copied as they are.
            ShotDamage.CopyIds(ts1.ShotDamage);
            using (var e_this = ShotDamage.GetEnumerator())
            {
                foreach (var kv_other in ts1.ShotDamage.ComponentValues)
                {
                    e_this.MoveNext();
                    var kv_this = e_this.Current;
                    kv_this.Value.DamageChargeProgress = kv_other.DamageChargeProgress;
                    kv_this.Value.DamageType = kv_other.DamageType;
                    kv_this.Value.Value = kv_other.Value;
                }
            }

            // EntityId and SourceId are stored as numbers.
            ShotDamageAfflicted.CopyIds(ts1.ShotDamageAfflicted);
            using (var e_this = ShotDamageAfflicted.GetEnumerator())
            {
                foreach (var kv_other in ts1.ShotDamageAfflicted.ComponentValues)
                {
                    e_this.MoveNext();
                    var kv_this = e_this.Current;
                    // EntityId and SourceId are plain values, with no lookup.
                    kv_this.Value.EntityId = kv_other.EntityId;
                    kv_this.Value.SourceId = kv_other.SourceId;
                }
            }

            // HostilityLayer is copied. ShotEntity and TargetEntity are resolved separately below.
            ShotTarget.CopyIds(ts1.ShotTarget);
            using (var e_this = ShotTarget.GetEnumerator())
            {
                foreach (var kv_other in ts1.ShotTarget.ComponentValues)
                {
                    e_this.MoveNext();
                    var kv_this = e_this.Current;
                    kv_this.Value.HostilityLayer = kv_other.HostilityLayer;
                    // ShotEntity and TargetEntity are remapped by id, and either one may be null.
                    if (kv_other.ShotEntity == null)
                        kv_this.Value.ShotEntity = null;
                    else
                        kv_this.Value.ShotEntity = this[kv_other.ShotEntity.Id];
                    if (kv_other.TargetEntity == null)
                        kv_this.Value.TargetEntity = null;
                    else
                        kv_this.Value.TargetEntity = this[kv_other.TargetEntity.Id];
                }
            }

            // Membership only.
            SpawnAvatar.CopyIds(ts1.SpawnAvatar);

            // TeamId is the only field.
            SpawnInZone.CopyIds(ts1.SpawnInZone);
            using (var e_this = SpawnInZone.GetEnumerator())
            {
                foreach (var kv_other in ts1.SpawnInZone.ComponentValues)
                {
                    e_this.MoveNext();
                    var kv_this = e_this.Current;
                    kv_this.Value.TeamId = kv_other.TeamId;
                }
            }

            // BurningTick is a value copied from ts1, along with the three ids noted below.
            StaticBurningEffect.CopyIds(ts1.StaticBurningEffect);
            using (var e_this = StaticBurningEffect.GetEnumerator())
            {
                foreach (var kv_other in ts1.StaticBurningEffect.ComponentValues)
                {
                    e_this.MoveNext();
                    var kv_this = e_this.Current;
                    kv_this.Value.BurningTick = kv_other.BurningTick;
                    // OwnerId, TargetId and WeaponId are values copied from ts1, not looked up.
                    kv_this.Value.OwnerId = kv_other.OwnerId;
                    kv_this.Value.TargetId = kv_other.TargetId;
                    kv_this.Value.WeaponId = kv_other.WeaponId;
                }
            }

            // TargetId and Value are copied. The slowing strength is not scaled.
            StaticSlowingEffect.CopyIds(ts1.StaticSlowingEffect);
            using (var e_this = StaticSlowingEffect.GetEnumerator())
            {
                foreach (var kv_other in ts1.StaticSlowingEffect.ComponentValues)
                {
                    e_this.MoveNext();
                    var kv_this = e_this.Current;
                    kv_this.Value.TargetId = kv_other.TargetId;
                    kv_this.Value.Value = kv_other.Value;
                }
            }

            // AimMagnitude, FinishTime and ThrowAngle come from ts1. ThrowAngle is a raw value,
            // not mixed or wrapped.
            ThrowingGrenade.CopyIds(ts1.ThrowingGrenade);
            using (var e_this = ThrowingGrenade.GetEnumerator())
            {
                foreach (var kv_other in ts1.ThrowingGrenade.ComponentValues)
                {
                    e_this.MoveNext();
                    var kv_this = e_this.Current;
                    kv_this.Value.AimMagnitude = kv_other.AimMagnitude;
                    kv_this.Value.FinishTime = kv_other.FinishTime;
                    kv_this.Value.ThrowAngle = kv_other.ThrowAngle;
                }
            }

            // Membership only.
            ThrowingGrenadeRequest.CopyIds(ts1.ThrowingGrenadeRequest);

            // Six burning-timer fields are carried over from ts1. NextTimeTick is not advanced
            // toward ts2.
            TimerBurningEffect.CopyIds(ts1.TimerBurningEffect);
            using (var e_this = TimerBurningEffect.GetEnumerator())
            {
                foreach (var kv_other in ts1.TimerBurningEffect.ComponentValues)
                {
                    e_this.MoveNext();
                    var kv_this = e_this.Current;
                    kv_this.Value.FinishTime = kv_other.FinishTime;
                    kv_this.Value.InitBurningDamage = kv_other.InitBurningDamage;
                    kv_this.Value.NextTimeTick = kv_other.NextTimeTick;
                    // PerTickDamage and TotalDamage are copied independently. Nothing here checks
                    // them against each other.
                    kv_this.Value.PerTickDamage = kv_other.PerTickDamage;
                    kv_this.Value.StartTime = kv_other.StartTime;
                    kv_this.Value.TotalDamage = kv_other.TotalDamage;
                }
            }

            // FinishTime and StartTime come from ts1.
            TimerSlowingEffect.CopyIds(ts1.TimerSlowingEffect);
            using (var e_this = TimerSlowingEffect.GetEnumerator())
            {
                foreach (var kv_other in ts1.TimerSlowingEffect.ComponentValues)
                {
                    e_this.MoveNext();
                    var kv_this = e_this.Current;
                    kv_this.Value.FinishTime = kv_other.FinishTime;
                    kv_this.Value.StartTime = kv_other.StartTime;
                }
            }

            // Transform is the only table mixed with ts2. Its ids and its order still come from
            // ts1.
            Transform.CopyIds(ts1.Transform);
            // Each row is keyed by kv_this.Key, and that key is what the ts2 lookup below uses. It
            // relies on CopyIds having given this table ts1's keys.
            using (var e_this = Transform.GetEnumerator())
            {
                foreach (var kv_other in ts1.Transform.ComponentValues)
                {
                    e_this.MoveNext();
                    var kv_this = e_this.Current;
                    // ts2 is looked up by this row's key, which CopyIds took from ts1. The lookup
                    // yields null when the entity has no Transform in ts2, for example when it was
                    // removed before the next update.
                    var kv_next  = ts2.Transform[kv_this.Key];

                    // Weighted mix of the two angles. For example, with w1 = 0.25, w2 = 0.75 and
                    // angles 1.0 and 2.0, the result is 0.25 + 1.5 = 1.75. The sum w1 + w2 is not
                    // checked or normalised. If the weights do not add up to 1, the result is
                    // scaled by their sum. The ts2 angle is first moved by whole turns to lie
                    // within half a turn of the ts1 angle, so the mix follows the shorter way round.
                    if (kv_next != null)
                    {
                        // The raw difference from ts1 to ts2, in the same angle units as Angle. It
                        // may be several full turns before the wrap on the next line.
                        var angleDelta = kv_next.Angle - kv_other.Angle;
                        // The wrap subtracts the nearest whole number of turns. For example, ts1 =
                        // 0.1 and ts2 = 6.2 give a difference of 6.1; 6.1 / 6.283 is about 0.971,
                        // which rounds to 1, leaving about -0.183. Math.Round rounds halves to
                        // even, so a difference of exactly half a turn (a ratio of 0.5) rounds to
                        // 0 and keeps its sign.
                        angleDelta -= 2f * Mathf.PI * (float)Math.Round(angleDelta / (2f * Mathf.PI));
                        // This equals (w1 + w2) * a1 + w2 * delta. With the wrapped delta of
                        // -0.183 from a1 = 0.1 and w1 = w2 = 0.5, the result is about 0.1 - 0.092
                        // = 0.008. The result is not brought back into any fixed range, so it can
                        // lie past half a turn from zero.
                        kv_this.Value.Angle = (w1 * kv_other.Angle) + w2 * (kv_other.Angle + angleDelta);
                    }
                    else kv_this.Value.Angle = kv_other.Angle;

                    // Each axis is mixed on its own with the same weights. For example, x = 10 in
                    // ts1 and x = 20 in ts2 with w1 = 0.25, w2 = 0.75 gives 2.5 + 15 = 17.5. With
                    // w1 = 1 and w2 = 0 the ts1 position comes back unchanged.
                    if (kv_next != null) kv_this.Value.Position = new Vector2(
                        (w1 * kv_other.Position.x) + w2 * (kv_next.Position.x),
                        (w1 * kv_other.Position.y) + w2 * (kv_next.Position.y)
                    );
                    else kv_this.Value.Position = kv_other.Position;
                }
            }

            // TransformExact is copied from ts1 and is not mixed, unlike Transform above.
            TransformExact.CopyIds(ts1.TransformExact);
            // Angle and Position are copied from ts1 without using ts2.
            using (var e_this = TransformExact.GetEnumerator())
            {
                foreach (var kv_other in ts1.TransformExact.ComponentValues)
                {
                    e_this.MoveNext();
                    var kv_this = e_this.Current;
                    kv_this.Value.Angle = kv_other.Angle;
                    // Position here is copied exactly, while the same entity's Transform position
                    // above may be a blend. The two can therefore differ for any w2 other than
                    // zero.
                    kv_this.Value.Position = kv_other.Position;
                }
            }

            // The weapon row keeps ts1's ItemInstanceId and Slot, and Owner is resolved through
            // this snapshot.
            Weapon.CopyIds(ts1.Weapon);
            using (var e_this = Weapon.GetEnumerator())
            {
                foreach (var kv_other in ts1.Weapon.ComponentValues)
                {
                    e_this.MoveNext();
                    var kv_this = e_this.Current;
                    kv_this.Value.ItemInstanceId = kv_other.ItemInstanceId;
                    // Owner is remapped so that the weapon refers to this snapshot's owning
                    // entity. ItemInstanceId and Slot come from ts1.
                    if (kv_other.Owner == null)
                        kv_this.Value.Owner = null;
                    else
                        kv_this.Value.Owner = this[kv_other.Owner.Id];
                    // Slot is assigned after the Owner lookup. The order has no effect, because
                    // the fields are independent.
                    kv_this.Value.Slot = kv_other.Slot;
                }
            }

            // AmmoInClip, AmmoInReserve and LastShotTime come from ts1.
            WeaponAmmo.CopyIds(ts1.WeaponAmmo);
            using (var e_this = WeaponAmmo.GetEnumerator())
            {
                foreach (var kv_other in ts1.WeaponAmmo.ComponentValues)
                {
                    e_this.MoveNext();
                    var kv_this = e_this.Current;
                    // Ammo counts and LastShotTime are ts1's values.
                    kv_this.Value.AmmoInClip = kv_other.AmmoInClip;
                    kv_this.Value.AmmoInReserve = kv_other.AmmoInReserve;
                    kv_this.Value.LastShotTime = kv_other.LastShotTime;
                }
            }

            // Membership only.
            WeaponCustomisation.CopyIds(ts1.WeaponCustomisation);

            // Multiplier, Time and Trend are copied as a set from ts1.
            WeaponDamageChanging.CopyIds(ts1.WeaponDamageChanging);
            using (var e_this = WeaponDamageChanging.GetEnumerator())
            {
                foreach (var kv_other in ts1.WeaponDamageChanging.ComponentValues)
                {
                    e_this.MoveNext();
                    var kv_this = e_this.Current;
                    kv_this.Value.Multiplier = kv_other.Multiplier;
                    kv_this.Value.Time = kv_other.Time;
                    kv_this.Value.Trend = kv_other.Trend;
                }
            }

            // Membership only.
            WeaponDamageCharge.CopyIds(ts1.WeaponDamageCharge);

            // FromDistance and FromOrientation are the two reduction values copied.
            WeaponDamageReduction.CopyIds(ts1.WeaponDamageReduction);
            using (var e_this = WeaponDamageReduction.GetEnumerator())
            {
                foreach (var kv_other in ts1.WeaponDamageReduction.ComponentValues)
                {
                    e_this.MoveNext();
                    var kv_this = e_this.Current;
                    kv_this.Value.FromDistance = kv_other.FromDistance;
                    kv_this.Value.FromOrientation = kv_other.FromOrientation;
                }
            }

            // Multiplier and Progress come from ts1.
            WeaponFloatingDamage.CopyIds(ts1.WeaponFloatingDamage);
            using (var e_this = WeaponFloatingDamage.GetEnumerator())
            {
                foreach (var kv_other in ts1.WeaponFloatingDamage.ComponentValues)
                {
                    e_this.MoveNext();
                    var kv_this = e_this.Current;
                    kv_this.Value.Multiplier = kv_other.Multiplier;
                    kv_this.Value.Progress = kv_other.Progress;
                }
            }

            // Membership only. The same holds for WeaponHolstered just below.
            WeaponGetReady.CopyIds(ts1.WeaponGetReady);

            WeaponHolstered.CopyIds(ts1.WeaponHolstered);

            // FinishTime is the only field. The holster, lower, reload, rise and unholster tables
            // below all share this shape.
            WeaponHolstering.CopyIds(ts1.WeaponHolstering);
            using (var e_this = WeaponHolstering.GetEnumerator())
            {
                foreach (var kv_other in ts1.WeaponHolstering.ComponentValues)
                {
                    e_this.MoveNext();
                    var kv_this = e_this.Current;
                    kv_this.Value.FinishTime = kv_other.FinishTime;
                }
            }

            // Membership only.
            WeaponLowered.CopyIds(ts1.WeaponLowered);

            WeaponLowering.CopyIds(ts1.WeaponLowering);
            using (var e_this = WeaponLowering.GetEnumerator())
            {
                foreach (var kv_other in ts1.WeaponLowering.ComponentValues)
                {
                    e_this.MoveNext();
                    var kv_this = e_this.Current;
                    kv_this.Value.FinishTime = kv_other.FinishTime;
                }
            }

            // Membership only. The same holds for WeaponReady just below.
            WeaponPowershot.CopyIds(ts1.WeaponPowershot);

            WeaponReady.CopyIds(ts1.WeaponReady);

            // FinishTime for reloading is ts1's value.
            WeaponReloading.CopyIds(ts1.WeaponReloading);
            using (var e_this = WeaponReloading.GetEnumerator())
            {
                foreach (var kv_other in ts1.WeaponReloading.ComponentValues)
                {
                    e_this.MoveNext();
                    var kv_this = e_this.Current;
                    kv_this.Value.FinishTime = kv_other.FinishTime;
                }
            }

            // FinishTime for rising is ts1's value.
            WeaponRising.CopyIds(ts1.WeaponRising);
            using (var e_this = WeaponRising.GetEnumerator())
            {
                foreach (var kv_other in ts1.WeaponRising.ComponentValues)
                {
                    e_this.MoveNext();
                    var kv_this = e_this.Current;
                    kv_this.Value.FinishTime = kv_other.FinishTime;
                }
            }

            // BurstBulletCounter is copied as ts1's count.
            WeaponShooting.CopyIds(ts1.WeaponShooting);
            using (var e_this = WeaponShooting.GetEnumerator())
            {
                foreach (var kv_other in ts1.WeaponShooting.ComponentValues)
                {
                    e_this.MoveNext();
                    var kv_this = e_this.Current;
                    kv_this.Value.BurstBulletCounter = kv_other.BurstBulletCounter;
                }
            }

            // Membership only.
            WeaponShotLastBullet.CopyIds(ts1.WeaponShotLastBullet);

            // Forty-five weapon stat fields are assigned, in alphabetical order, the same way the
            // tables themselves are ordered.
            WeaponStats.CopyIds(ts1.WeaponStats);
            using (var e_this = WeaponStats.GetEnumerator())
            {
                foreach (var kv_other in ts1.WeaponStats.ComponentValues)
                {
                    e_this.MoveNext();
                    var kv_this = e_this.Current;
                    // Every stats field is copied from ts1 one to one. A field added to this
                    // component is left out of this snapshot unless it is also assigned here.
                    kv_this.Value.AimingAssistConeAngle = kv_other.AimingAssistConeAngle;
                    kv_this.Value.Aoe = kv_other.Aoe;
                    kv_this.Value.BurningEffectDuration = kv_other.BurningEffectDuration;
                    kv_this.Value.BurningEffectEnabled = kv_other.BurningEffectEnabled;
                    kv_this.Value.BurningEffectTick = kv_other.BurningEffectTick;
                    kv_this.Value.BurningEffectValue = kv_other.BurningEffectValue;
                    kv_this.Value.BurstDelay = kv_other.BurstDelay;
                    kv_this.Value.BurstSize = kv_other.BurstSize;
                    kv_this.Value.ChargeDecreasingTime = kv_other.ChargeDecreasingTime;
                    kv_this.Value.ChargeEnabled = kv_other.ChargeEnabled;
                    kv_this.Value.ChargeIncreasingTime = kv_other.ChargeIncreasingTime;
                    kv_this.Value.ChargeMaxDmgModifier = kv_other.ChargeMaxDmgModifier;
                    kv_this.Value.ChargeMinDmgModifier = kv_other.ChargeMinDmgModifier;
                    kv_this.Value.ChargeSustainTime = kv_other.ChargeSustainTime;
                    // ClipSize is copied here, and the WeaponAmmo table carries the live clip
                    // count separately, so the two are not compared here.
                    kv_this.Value.ClipSize = kv_other.ClipSize;
                    kv_this.Value.CloseCombatAssistAngle = kv_other.CloseCombatAssistAngle;
                    kv_this.Value.CloseCombatAssistDistance = kv_other.CloseCombatAssistDistance;
                    // The three distance bands and their modifiers are copied as separate fields.
                    // Nothing here checks that Distance0, Distance1 and Distance2 are in
                    // increasing order.
                    kv_this.Value.Distance0 = kv_other.Distance0;
                    kv_this.Value.Distance0DmgModifier = kv_other.Distance0DmgModifier;
                    kv_this.Value.Distance1 = kv_other.Distance1;
                    kv_this.Value.Distance1DmgModifier = kv_other.Distance1DmgModifier;
                    kv_this.Value.Distance2 = kv_other.Distance2;
                    kv_this.Value.Distance2DmgModifier = kv_other.Distance2DmgModifier;
                    kv_this.Value.DistanceInfluenceEnabled = kv_other.DistanceInfluenceEnabled;
                    kv_this.Value.HideWeaponDuration = kv_other.HideWeaponDuration;
                    kv_this.Value.InitialAmmoReserve = kv_other.InitialAmmoReserve;
                    kv_this.Value.MaxAmmoReserve = kv_other.MaxAmmoReserve;
                    kv_this.Value.Penetrating = kv_other.Penetrating;
                    kv_this.Value.PowershotChargingTime = kv_other.PowershotChargingTime;
                    kv_this.Value.PowershotEnabled = kv_other.PowershotEnabled;
                    kv_this.Value.PowershotMaxDmgModifier = kv_other.PowershotMaxDmgModifier;
                    kv_this.Value.PowershotMinDmgModifier = kv_other.PowershotMinDmgModifier;
                    kv_this.Value.PrecisionBonusConeAngle = kv_other.PrecisionBonusConeAngle;
                    kv_this.Value.PrecisionBonusDmgModifier = kv_other.PrecisionBonusDmgModifier;
                    kv_this.Value.PrecisionBonusEnabled = kv_other.PrecisionBonusEnabled;
                    kv_this.Value.ReloadTime = kv_other.ReloadTime;
                    kv_this.Value.ShootingConeAngle = kv_other.ShootingConeAngle;
                    kv_this.Value.ShootOnRelease = kv_other.ShootOnRelease;
                    kv_this.Value.ShotDamage = kv_other.ShotDamage;
                    kv_this.Value.ShotDelay = kv_other.ShotDelay;
                    kv_this.Value.ShotDistance = kv_other.ShotDistance;
                    kv_this.Value.ShowWeaponDuration = kv_other.ShowWeaponDuration;
                    kv_this.Value.SlowEffectDuration = kv_other.SlowEffectDuration;
                    kv_this.Value.SlowEffectEnabled = kv_other.SlowEffectEnabled;
                    kv_this.Value.SlowEffectValue = kv_other.SlowEffectValue;
                }
            }

            // This is the last table handled. After it, every table here has ts1's key set, and
            // only Transform has values that depend on ts2.
            WeaponUnholstering.CopyIds(ts1.WeaponUnholstering);
            using (var e_this = WeaponUnholstering.GetEnumerator())
            {
                foreach (var kv_other in ts1.WeaponUnholstering.ComponentValues)
                {
                    e_this.MoveNext();
                    var kv_this = e_this.Current;
                    // FinishTime is the only field, copied from ts1 like the other weapon state
                    // timers.
                    kv_this.Value.FinishTime = kv_other.FinishTime;
                }
            }
        }
    }
}
