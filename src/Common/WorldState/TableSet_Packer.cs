/*
 * Rebuilds a TableSet in place from a bit stream. It reads the next-id counter first, then the
 * full list of entity ids, then one section per component table in a fixed sequence. Each table
 * present in the stream is resized to its unpacked row count and filled row by row through
 * SetAtIndex. Tables with no section in the stream are cleared without reading. Fields the stream
 * carries are read with the BitUnpacker, some fields it does not carry are reset to zero, false,
 * null or a new vector, and entity references are resolved through the TableSet indexer once the
 * entity list is in place. The sequence of reads is the stream layout itself, so it must match the
 * writer call for call.
 */
namespace Aftermath.Common.WorldState
{
    using Packer;

    public sealed partial class TableSet // TableSet.Packer.NaiveUnpack
    {
        public sealed partial class Packer
        {
            /// <summary>
            /// Overwrites the contents of ts rather than merging into them: every table named below
            /// ends up either cleared or resized to exactly the unpacked row count. The stream p is
            /// consumed strictly in sequence, so the caller must position it at the start of this
            /// block. On return it sits just past the last WeaponUnholstering row. A single read
            /// out of step with the writer misplaces every value after it, across every later
            /// table.
            /// </summary>
            public void NaiveUnpack(TableSet ts, BitUnpacker p, StringIntMap stringIntMap = null)
            {
                // NextId is read before any entity or row, with the default UnpackUInt32 form. It
                // is restored as sent, not recomputed from the entity ids that follow.
                ts.NextId = p.UnpackUInt32();

                // The entity count is read with the narrower EntityCountBits width and, unlike the
                // table counts below, has no +1 offset. A stored 0 therefore means an empty entity
                // list, and the loop body never runs.
                int count = (int) p.UnpackUInt32(EntityCountBits);
                // Sizing has to happen before the loop, because the loop writes by index into
                // _entityData and _entityIds for 0 through count-1. With count 3 it writes slots
                // 0, 1 and 2.
                ts.DiscardAndResizeEntities(count);
                for (int i = 0; i < count; i++)
                {
                    // Each entity id goes into two parallel arrays at the same index, so
                    // _entityData[i].Id and _entityIds[i] agree once this loop ends. Every
                    // reference lookup later in the method goes through ts[...], which is why this
                    // list has to be restored before any table.
                    var id = p.UnpackUInt32();
                    ts._entityData[i].Id = id;
                    ts._entityIds[i] = id;
                }

                // Each table section opens with a one-bit presence flag, read as a byte. A 0 means
                // the table has no rows in the stream: the table is cleared, no count or row data
                // is read, and the next section's flag follows immediately in the stream.
                if (p.UnpackByte(1) == 0)
                {
                    ts.ActiveCharacterModifier.Clear();
                }
                else
                {
                    // A present table's row count is stored minus one, because an empty table is
                    // already signalled by the flag. A stored 0 gives 1 row and a stored 4 gives
                    // 5, so the EntityCountBits field reaches one row more than its raw maximum.
                    count = (int) p.UnpackUInt32(EntityCountBits) + 1;
                    // DestructiveResize sets the table to exactly count rows before SetAtIndex
                    // fills indices 0 to count-1 in order. Old row contents are not relied on,
                    // because every row index is rewritten in the loop below.
                    ts.ActiveCharacterModifier.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        var id = p.UnpackUInt32();
                        // SetAtIndex binds row i to the entity id just read and returns the row,
                        // whose fields are then assigned one by one. Within a row the id comes
                        // first, then the fields in the order written here, and the writer must
                        // use the same order.
                        var ptrACM = ts.ActiveCharacterModifier.SetAtIndex(i, id);
                        ptrACM.ModifierId = p.UnpackUInt32();
                        // A reference field travels as an entity id. A 0 stands for no entity and
                        // becomes null. Any other value is looked up through the TableSet indexer
                        // against the entity list restored at the top of the method.
                        var SubjectId = p.UnpackUInt32();
                        if (SubjectId == 0) ptrACM.Subject = null;
                        else ptrACM.Subject = ts[SubjectId];
                    }
                }

                // ActiveWeaponModifier has the same row layout as ActiveCharacterModifier: the id,
                // then ModifierId, then the Subject entity id resolved with the 0-means-null rule.
                if (p.UnpackByte(1) == 0)
                {
                    ts.ActiveWeaponModifier.Clear();
                }
                else
                {
                    count = (int) p.UnpackUInt32(EntityCountBits) + 1;
                    ts.ActiveWeaponModifier.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        var id = p.UnpackUInt32();
                        var ptrAWM = ts.ActiveWeaponModifier.SetAtIndex(i, id);
                        ptrAWM.ModifierId = p.UnpackUInt32();
                        var SubjectId = p.UnpackUInt32();
                        if (SubjectId == 0) ptrAWM.Subject = null;
                        else ptrAWM.Subject = ts[SubjectId];
                    }
                }

                // AiBattleData has no section in the stream. It is cleared unconditionally and
                // consumes no bits, so the next read is Aimable's presence flag. Turning a table
                // of this kind into a flagged section, or the reverse, changes the layout for both
                // the writer and this reader.
                ts.AiBattleData.Clear();

                if (p.UnpackByte(1) == 0)
                {
                    ts.Aimable.Clear();
                }
                else
                {
                    count = (int) p.UnpackUInt32(EntityCountBits) + 1;
                    ts.Aimable.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        // Aimable rows carry nothing but their id, so only which entities have the
                        // component is restored.
                        var id = p.UnpackUInt32();
                        var ptrA = ts.Aimable.SetAtIndex(i, id);
                    }
                }

                if (p.UnpackByte(1) == 0)
                {
                    ts.Aiming.Clear();
                }
                else
                {
                    count = (int) p.UnpackUInt32(EntityCountBits) + 1;
                    ts.Aiming.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        // Only the id of each Aiming row comes from the stream. ClientTime,
                        // Direction and WorldTime are reset to zero or a new Vector2, and these
                        // assignments consume no bits.
                        var id = p.UnpackUInt32();
                        var ptrA = ts.Aiming.SetAtIndex(i, id);
                        ptrA.ClientTime = 0;
                        ptrA.Direction = new Volatile.Vector2();
                        ptrA.WorldTime = 0;
                    }
                }

                if (p.UnpackByte(1) == 0)
                {
                    ts.AmmoPowerUp.Clear();
                }
                else
                {
                    count = (int) p.UnpackUInt32(EntityCountBits) + 1;
                    ts.AmmoPowerUp.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        // PickedUpAmmo is read with UnpackBool and StatsId with a full
                        // UnpackUInt32. The two reads must stay in this order for the next row's
                        // id to line up.
                        var id = p.UnpackUInt32();
                        var ptrAPU = ts.AmmoPowerUp.SetAtIndex(i, id);
                        ptrAPU.PickedUpAmmo = p.UnpackBool();
                        ptrAPU.StatsId = p.UnpackUInt32();
                    }
                }

                // AmmoToAdd and AssistByKilling take no bits from the stream and are emptied.
                ts.AmmoToAdd.Clear();
                ts.AssistByKilling.Clear();

                if (p.UnpackByte(1) == 0)
                {
                    ts.AssistedAimingUser.Clear();
                }
                else
                {
                    count = (int) p.UnpackUInt32(EntityCountBits) + 1;
                    ts.AssistedAimingUser.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        // AssistedAimingUser rows are id-only, like Aimable.
                        var id = p.UnpackUInt32();
                        var ptrAAU = ts.AssistedAimingUser.SetAtIndex(i, id);
                    }
                }

                // AssistTracking is emptied without reading, so the next bit is Avatar's presence
                // flag.
                ts.AssistTracking.Clear();

                if (p.UnpackByte(1) == 0)
                {
                    ts.Avatar.Clear();
                }
                else
                {
                    count = (int) p.UnpackUInt32(EntityCountBits) + 1;
                    ts.Avatar.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        var id = p.UnpackUInt32();
                        var ptrAvatar = ts.Avatar.SetAtIndex(i, id);
                        // Avatar rows keep only their id from the stream. Both timing fields start
                        // at zero after unpacking.
                        ptrAvatar.DeltaTimeWithClient = 0;
                        ptrAvatar.LastInputTime = 0;
                    }
                }

                if (p.UnpackByte(1) == 0)
                {
                    ts.BarrierShield.Clear();
                }
                else
                {
                    count = (int) p.UnpackUInt32(EntityCountBits) + 1;
                    ts.BarrierShield.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        var id = p.UnpackUInt32();
                        var ptrBS = ts.BarrierShield.SetAtIndex(i, id);
                        // BarrierShield reads four values in a fixed order: a float, a signed
                        // finish time, then two floats. BlockedDamageByBarrier is not in the
                        // stream and restarts at 0. Owner is resolved last from an entity id, with
                        // 0 meaning null.
                        ptrBS.BarrierDamageReductionPercent = p.UnpackFloat();
                        ptrBS.BarrierFinishTime = p.UnpackSInt32();
                        ptrBS.BarrierLifetime = p.UnpackFloat();
                        ptrBS.BarrierRadius = p.UnpackFloat();
                        ptrBS.BlockedDamageByBarrier = 0;
                        var OwnerId = p.UnpackUInt32();
                        if (OwnerId == 0) ptrBS.Owner = null;
                        else ptrBS.Owner = ts[OwnerId];
                    }
                }

                if (p.UnpackByte(1) == 0)
                {
                    ts.Beacon.Clear();
                }
                else
                {
                    count = (int) p.UnpackUInt32(EntityCountBits) + 1;
                    ts.Beacon.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        var id = p.UnpackUInt32();
                        var ptrBeacon = ts.Beacon.SetAtIndex(i, id);
                        // Beacon's four fields are all plain UnpackUInt32 values stored as read,
                        // with no entity lookup. CaptureTeamId and TeamId remain numeric ids.
                        ptrBeacon.CaptureTeamId = p.UnpackUInt32();
                        ptrBeacon.ElapsedTime = p.UnpackUInt32();
                        ptrBeacon.StatsId = p.UnpackUInt32();
                        ptrBeacon.TeamId = p.UnpackUInt32();
                    }
                }

                if (p.UnpackByte(1) == 0)
                {
                    ts.BeaconInvader.Clear();
                }
                else
                {
                    count = (int) p.UnpackUInt32(EntityCountBits) + 1;
                    ts.BeaconInvader.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        var id = p.UnpackUInt32();
                        var ptrBI = ts.BeaconInvader.SetAtIndex(i, id);
                        // BeaconInvader carries a single unsigned TeamId per row.
                        ptrBI.TeamId = p.UnpackUInt32();
                    }
                }

                // Bot has no section in the stream and is empty after this method runs.
                ts.Bot.Clear();

                if (p.UnpackByte(1) == 0)
                {
                    ts.ChangeWeapon.Clear();
                }
                else
                {
                    count = (int) p.UnpackUInt32(EntityCountBits) + 1;
                    ts.ChangeWeapon.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        var id = p.UnpackUInt32();
                        var ptrCW = ts.ChangeWeapon.SetAtIndex(i, id);
                        // ChangeWeapon holds two references, From then To. Each is read as an
                        // entity id and resolved on its own, so either side can be null regardless
                        // of the other.
                        var FromId = p.UnpackUInt32();
                        if (FromId == 0) ptrCW.From = null;
                        else ptrCW.From = ts[FromId];
                        var ToId = p.UnpackUInt32();
                        if (ToId == 0) ptrCW.To = null;
                        else ptrCW.To = ts[ToId];
                    }
                }

                if (p.UnpackByte(1) == 0)
                {
                    ts.CharacterRotation.Clear();
                }
                else
                {
                    count = (int) p.UnpackUInt32(EntityCountBits) + 1;
                    ts.CharacterRotation.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        var id = p.UnpackUInt32();
                        var ptrCR = ts.CharacterRotation.SetAtIndex(i, id);
                        // ToAngle is the only CharacterRotation field sent, read as a float.
                        ptrCR.ToAngle = p.UnpackFloat();
                    }
                }

                if (p.UnpackByte(1) == 0)
                {
                    ts.CharacterStats.Clear();
                }
                else
                {
                    count = (int) p.UnpackUInt32(EntityCountBits) + 1;
                    ts.CharacterStats.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        var id = p.UnpackUInt32();
                        var ptrCS = ts.CharacterStats.SetAtIndex(i, id);
                        // Every CharacterStats field is reset rather than read: the stream carries
                        // only which entities have a CharacterStats row. With N rows the section
                        // costs the flag, the count and N ids, and any code that needs the stat
                        // values must fill them in after this method returns.
                        ptrCS.ExitFromInvisibilityTime = 0;
                        ptrCS.GrenadeBarrierDamageReduction = 0;
                        ptrCS.GrenadeBarrierLifetime = 0;
                        ptrCS.GrenadeBarrierMode = false;
                        ptrCS.GrenadeContactExplosingMode = false;
                        ptrCS.GrenadeCooldownTime = 0;
                        ptrCS.GrenadeExplosingDamageMode = false;
                        ptrCS.GrenadeExplosingMaxDamage = 0;
                        ptrCS.GrenadeExplosingMinDamage = 0;
                        ptrCS.GrenadeExplosingRadius = 0;
                        ptrCS.GrenadeExplosingTime = 0;
                        ptrCS.GrenadeHealLifetime = 0;
                        ptrCS.GrenadeHealMode = false;
                        ptrCS.GrenadeHealStrength = 0;
                        ptrCS.GrenadeThrowingTime = 0;
                        ptrCS.HealRadius = 0;
                        ptrCS.HealSpeed = 0;
                        ptrCS.InvisibilityCooldownTime = 0;
                        ptrCS.Invisible = false;
                        ptrCS.MaxHealth = 0;
                        ptrCS.MaxShield = 0;
                        ptrCS.RegenerationDelay = 0;
                        ptrCS.RegenerationSpeed = 0;
                        ptrCS.ReviveTimeSeconds = 0;
                        ptrCS.RunSpeed = 0;
                        ptrCS.ShieldGainAssist = 0;
                        ptrCS.ShieldGainKill = 0;
                        ptrCS.SwitchFromGrenadeTime = 0;
                        ptrCS.SwitchToGrenadeTime = 0;
                        ptrCS.TurnSpeed = 0;
                        ptrCS.WalkSpeed = 0;
                    }
                }

                // ClientWeaponChargeProgress is cleared without reading any bits.
                ts.ClientWeaponChargeProgress.Clear();

                if (p.UnpackByte(1) == 0)
                {
                    ts.CurrentTarget.Clear();
                }
                else
                {
                    count = (int) p.UnpackUInt32(EntityCountBits) + 1;
                    ts.CurrentTarget.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        var id = p.UnpackUInt32();
                        var ptrCT = ts.CurrentTarget.SetAtIndex(i, id);
                        // CloseCombat and FinishTime are reset. Only the Target reference is read,
                        // with 0 mapping to null.
                        ptrCT.CloseCombat = false;
                        ptrCT.FinishTime = 0;
                        var TargetId = p.UnpackUInt32();
                        if (TargetId == 0) ptrCT.Target = null;
                        else ptrCT.Target = ts[TargetId];
                    }
                }

                if (p.UnpackByte(1) == 0)
                {
                    ts.CurrentWeapon.Clear();
                }
                else
                {
                    count = (int) p.UnpackUInt32(EntityCountBits) + 1;
                    ts.CurrentWeapon.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        var id = p.UnpackUInt32();
                        var ptrCW = ts.CurrentWeapon.SetAtIndex(i, id);
                        // Trigger is sent as a full unsigned integer and cast straight to
                        // TriggerState. A C# enum cast does no range check, so any value the
                        // writer emits lands in the field as it is.
                        ptrCW.Trigger = (Common.WorldState.TriggerState) p.UnpackUInt32();
                        var WeaponId = p.UnpackUInt32();
                        if (WeaponId == 0) ptrCW.Weapon = null;
                        else ptrCW.Weapon = ts[WeaponId];
                    }
                }

                // Damage and DamageAiInfo both skip the stream and end up empty.
                ts.Damage.Clear();
                ts.DamageAiInfo.Clear();

                if (p.UnpackByte(1) == 0)
                {
                    ts.DamageMarker.Clear();
                }
                else
                {
                    count = (int) p.UnpackUInt32(EntityCountBits) + 1;
                    ts.DamageMarker.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        var id = p.UnpackUInt32();
                        var ptrDMG = ts.DamageMarker.SetAtIndex(i, id);
                        // DamageMarker reads Source before Target, both as entity ids, and resets
                        // Time to 0 after them without reading.
                        var SourceId = p.UnpackUInt32();
                        if (SourceId == 0) ptrDMG.Source = null;
                        else ptrDMG.Source = ts[SourceId];
                        var TargetId = p.UnpackUInt32();
                        if (TargetId == 0) ptrDMG.Target = null;
                        else ptrDMG.Target = ts[TargetId];
                        ptrDMG.Time = 0;
                    }
                }

                if (p.UnpackByte(1) == 0)
                {
                    ts.DamageNumber.Clear();
                }
                else
                {
                    count = (int) p.UnpackUInt32(EntityCountBits) + 1;
                    ts.DamageNumber.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        var id = p.UnpackUInt32();
                        var ptrDMG = ts.DamageNumber.SetAtIndex(i, id);
                        // DamageNumber reads three unsigned values, then DamageType as an unsigned
                        // integer cast to the enum, then the Source and Target entity ids: six
                        // reads per row after the id.
                        ptrDMG.CreatedTime = p.UnpackUInt32();
                        ptrDMG.Damage = p.UnpackUInt32();
                        ptrDMG.DamageProgress = p.UnpackUInt32();
                        ptrDMG.DamageType = (WorldState.DamageSystems.DamageType) p.UnpackUInt32();
                        var SourceId = p.UnpackUInt32();
                        if (SourceId == 0) ptrDMG.Source = null;
                        else ptrDMG.Source = ts[SourceId];
                        var TargetId = p.UnpackUInt32();
                        if (TargetId == 0) ptrDMG.Target = null;
                        else ptrDMG.Target = ts[TargetId];
                    }
                }

                // The four tables DeleteActiveModifiers, DestroyAmmoPowerUp, DestroyCharacter and
                // DestroyExplosiveBarrel are emptied without reading anything from the stream.
                ts.DeleteActiveModifiers.Clear();
                ts.DestroyAmmoPowerUp.Clear();
                ts.DestroyCharacter.Clear();
                ts.DestroyExplosiveBarrel.Clear();

                if (p.UnpackByte(1) == 0)
                {
                    ts.DynamicBoxCollider.Clear();
                }
                else
                {
                    count = (int) p.UnpackUInt32(EntityCountBits) + 1;
                    ts.DynamicBoxCollider.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        var id = p.UnpackUInt32();
                        var ptrBC = ts.DynamicBoxCollider.SetAtIndex(i, id);
                        // DynamicBoxCollider rows read Height and RaycastRadius as floats, then
                        // Size through UnpackVector2, in that order.
                        ptrBC.Height = p.UnpackFloat();
                        ptrBC.RaycastRadius = p.UnpackFloat();
                        ptrBC.Size = p.UnpackVector2();
                    }
                }

                if (p.UnpackByte(1) == 0)
                {
                    ts.DynamicCircleCollider.Clear();
                }
                else
                {
                    count = (int) p.UnpackUInt32(EntityCountBits) + 1;
                    ts.DynamicCircleCollider.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        var id = p.UnpackUInt32();
                        var ptrCC = ts.DynamicCircleCollider.SetAtIndex(i, id);
                        // DynamicCircleCollider rows read Height before Radius, both floats.
                        ptrCC.Height = p.UnpackFloat();
                        ptrCC.Radius = p.UnpackFloat();
                    }
                }

                if (p.UnpackByte(1) == 0)
                {
                    ts.ExplosiveBarrel.Clear();
                }
                else
                {
                    count = (int) p.UnpackUInt32(EntityCountBits) + 1;
                    ts.ExplosiveBarrel.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        var id = p.UnpackUInt32();
                        // ExplosiveBarrel rows are id-only.
                        var ptrEB = ts.ExplosiveBarrel.SetAtIndex(i, id);
                    }
                }

                if (p.UnpackByte(1) == 0)
                {
                    ts.ExtinguishBurning.Clear();
                }
                else
                {
                    count = (int) p.UnpackUInt32(EntityCountBits) + 1;
                    ts.ExtinguishBurning.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        var id = p.UnpackUInt32();
                        var ptrEB = ts.ExtinguishBurning.SetAtIndex(i, id);
                        // DeleteOnThisTick is reset to false for each row. TargetId is kept as the
                        // raw number from the stream and is not resolved through the indexer,
                        // unlike the reference fields elsewhere.
                        ptrEB.DeleteOnThisTick = false;
                        ptrEB.TargetId = p.UnpackUInt32();
                    }
                }

                if (p.UnpackByte(1) == 0)
                {
                    ts.FloatingMessage.Clear();
                }
                else
                {
                    count = (int) p.UnpackUInt32(EntityCountBits) + 1;
                    ts.FloatingMessage.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        var id = p.UnpackUInt32();
                        var ptrFM = ts.FloatingMessage.SetAtIndex(i, id);
                        // FloatingMessage reads Owner as an entity id first, then Type as an
                        // unsigned integer cast to GameplayEventType. Time is not sent; it is
                        // reset between those two reads and consumes no bits.
                        var OwnerId = p.UnpackUInt32();
                        if (OwnerId == 0) ptrFM.Owner = null;
                        else ptrFM.Owner = ts[OwnerId];
                        ptrFM.Time = 0;
                        ptrFM.Type = (WorldState.FloatingMessages.GameplayEventType) p.UnpackUInt32();
                    }
                }

                // GameplayEvent takes no bits and is emptied.
                ts.GameplayEvent.Clear();

                if (p.UnpackByte(1) == 0)
                {
                    ts.Ghost.Clear();
                }
                else
                {
                    count = (int) p.UnpackUInt32(EntityCountBits) + 1;
                    ts.Ghost.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        var id = p.UnpackUInt32();
                        var ptrG = ts.Ghost.SetAtIndex(i, id);
                        // InvisibilityEndTime is read as a signed integer, then IsInHidingZone as
                        // a boolean.
                        ptrG.InvisibilityEndTime = p.UnpackSInt32();
                        ptrG.IsInHidingZone = p.UnpackBool();
                    }
                }

                if (p.UnpackByte(1) == 0)
                {
                    ts.GhostAbilityLock.Clear();
                }
                else
                {
                    count = (int) p.UnpackUInt32(EntityCountBits) + 1;
                    ts.GhostAbilityLock.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        var id = p.UnpackUInt32();
                        var ptrGAL = ts.GhostAbilityLock.SetAtIndex(i, id);
                        // GhostAbilityLock carries one signed EndTime per row.
                        ptrGAL.EndTime = p.UnpackSInt32();
                    }
                }

                if (p.UnpackByte(1) == 0)
                {
                    ts.Grenade.Clear();
                }
                else
                {
                    count = (int) p.UnpackUInt32(EntityCountBits) + 1;
                    ts.Grenade.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        var id = p.UnpackUInt32();
                        var ptrGrenade = ts.Grenade.SetAtIndex(i, id);
                        // Grenade rows carry only an Owner reference, resolved with the same
                        // 0-means-null rule.
                        var OwnerId = p.UnpackUInt32();
                        if (OwnerId == 0) ptrGrenade.Owner = null;
                        else ptrGrenade.Owner = ts[OwnerId];
                    }
                }

                // GrenadeCollision has no section and is emptied here.
                ts.GrenadeCollision.Clear();

                if (p.UnpackByte(1) == 0)
                {
                    ts.GrenadeCooldown.Clear();
                }
                else
                {
                    count = (int) p.UnpackUInt32(EntityCountBits) + 1;
                    ts.GrenadeCooldown.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        var id = p.UnpackUInt32();
                        var ptrGrenadeCooldown = ts.GrenadeCooldown.SetAtIndex(i, id);
                        // GrenadeCooldown has a single signed EndTime per row, laid out like
                        // GhostAbilityLock.
                        ptrGrenadeCooldown.EndTime = p.UnpackSInt32();
                    }
                }

                // GrenadeExplosing takes no bits and is emptied.
                ts.GrenadeExplosing.Clear();

                if (p.UnpackByte(1) == 0)
                {
                    ts.GrenadeExplosingTimer.Clear();
                }
                else
                {
                    count = (int) p.UnpackUInt32(EntityCountBits) + 1;
                    ts.GrenadeExplosingTimer.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        var id = p.UnpackUInt32();
                        var ptrGrenadeExplosingTime = ts.GrenadeExplosingTimer.SetAtIndex(i, id);
                        // StartTime is read with UnpackSInt32 and is the only field of the timer
                        // row that is restored.
                        ptrGrenadeExplosingTime.StartTime = p.UnpackSInt32(); 
                    }
                }

                if (p.UnpackByte(1) == 0)
                {
                    ts.GrenadeInHand.Clear();
                }
                else
                {
                    count = (int) p.UnpackUInt32(EntityCountBits) + 1;
                    ts.GrenadeInHand.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        var id = p.UnpackUInt32();
                        var ptrGrenadeInHand = ts.GrenadeInHand.SetAtIndex(i, id);
                        // All three GrenadeInHand fields are reset, so only the set of entities
                        // holding a grenade comes through the stream.
                        ptrGrenadeInHand.AimMagnitudeCompressed = 0;
                        ptrGrenadeInHand.Angle = 0;
                        ptrGrenadeInHand.GrenadeInCanceArea = false;
                    }
                }

                if (p.UnpackByte(1) == 0)
                {
                    ts.GrenadeMovement.Clear();
                }
                else
                {
                    count = (int) p.UnpackUInt32(EntityCountBits) + 1;
                    ts.GrenadeMovement.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        var id = p.UnpackUInt32();
                        var ptrGM = ts.GrenadeMovement.SetAtIndex(i, id);
                        // Height comes from the stream, while Velocity is replaced by a new
                        // Vector2 and VerticalVelocity by 0.
                        ptrGM.Height = p.UnpackFloat();
                        ptrGM.Velocity = new Volatile.Vector2();
                        ptrGM.VerticalVelocity = 0;
                    }
                }

                if (p.UnpackByte(1) == 0)
                {
                    ts.GrenadeStats.Clear();
                }
                else
                {
                    count = (int) p.UnpackUInt32(EntityCountBits) + 1;
                    ts.GrenadeStats.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        var id = p.UnpackUInt32();
                        var ptrGrenadeStats = ts.GrenadeStats.SetAtIndex(i, id);
                        // GrenadeStats is one of the widest sections, with twelve fields per row
                        // mixing floats, booleans and unsigned integers. Their order here is the
                        // stream order; for example, the third read after the id is
                        // GrenadeBarrierMode as a bool. Inserting or reordering a field shifts
                        // every later read, in this section and in all the sections that follow.
                        ptrGrenadeStats.GrenadeBarrierDamageReduction = p.UnpackFloat();
                        ptrGrenadeStats.GrenadeBarrierLifetime = p.UnpackFloat();
                        ptrGrenadeStats.GrenadeBarrierMode = p.UnpackBool();
                        ptrGrenadeStats.GrenadeContactExplosingMode = p.UnpackBool();
                        ptrGrenadeStats.GrenadeExplosingDamageMode = p.UnpackBool();
                        ptrGrenadeStats.GrenadeExplosingMaxDamage = p.UnpackUInt32();
                        ptrGrenadeStats.GrenadeExplosingMinDamage = p.UnpackUInt32();
                        ptrGrenadeStats.GrenadeExplosingRadius = p.UnpackFloat();
                        ptrGrenadeStats.GrenadeExplosingTime = p.UnpackFloat();
                        ptrGrenadeStats.GrenadeHealLifetime = p.UnpackFloat();
                        ptrGrenadeStats.GrenadeHealMode = p.UnpackBool();
                        ptrGrenadeStats.GrenadeHealStrength = p.UnpackUInt32();
                    }
                }

                if (p.UnpackByte(1) == 0)
                {
                    ts.Heal.Clear();
                }
                else
                {
                    count = (int) p.UnpackUInt32(EntityCountBits) + 1;
                    ts.Heal.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        var id = p.UnpackUInt32();
                        var ptrH = ts.Heal.SetAtIndex(i, id);
                        // Hp is reset and Source is set to null without reading. Only Target is
                        // read from the stream, so a Heal row restored here never names its
                        // source.
                        ptrH.Hp = 0;
                        ptrH.Source = null;
                        var TargetId = p.UnpackUInt32();
                        if (TargetId == 0) ptrH.Target = null;
                        else ptrH.Target = ts[TargetId];
                    }
                }

                // Healable is emptied without reading.
                ts.Healable.Clear();

                if (p.UnpackByte(1) == 0)
                {
                    ts.Healer.Clear();
                }
                else
                {
                    count = (int) p.UnpackUInt32(EntityCountBits) + 1;
                    ts.Healer.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        var id = p.UnpackUInt32();
                        var ptrHeal = ts.Healer.SetAtIndex(i, id);
                        // HealRadius is read as a float before HealSpeed is reset, then
                        // StartHealTick as a signed integer. The reset in between consumes no
                        // bits.
                        ptrHeal.HealRadius = p.UnpackFloat();
                        ptrHeal.HealSpeed = 0;
                        ptrHeal.StartHealTick = p.UnpackSInt32();
                    }
                }

                if (p.UnpackByte(1) == 0)
                {
                    ts.HealingPool.Clear();
                }
                else
                {
                    count = (int) p.UnpackUInt32(EntityCountBits) + 1;
                    ts.HealingPool.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        var id = p.UnpackUInt32();
                        var ptrHP = ts.HealingPool.SetAtIndex(i, id);
                        // HealingPool reads its finish time (signed), lifetime (float), per-second
                        // amount (unsigned) and radius (float) in that order, resets IsHealedOnce,
                        // then resolves Owner from an entity id.
                        ptrHP.HealingFinishTime = p.UnpackSInt32();
                        ptrHP.HealingLifetime = p.UnpackFloat();
                        ptrHP.HealingPerSecond = p.UnpackUInt32();
                        ptrHP.HealingRadius = p.UnpackFloat();
                        ptrHP.IsHealedOnce = false;
                        var OwnerId = p.UnpackUInt32();
                        if (OwnerId == 0) ptrHP.Owner = null;
                        else ptrHP.Owner = ts[OwnerId];
                    }
                }

                if (p.UnpackByte(1) == 0)
                {
                    ts.Health.Clear();
                }
                else
                {
                    count = (int) p.UnpackUInt32(EntityCountBits) + 1;
                    ts.Health.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        var id = p.UnpackUInt32();
                        var ptrH = ts.Health.SetAtIndex(i, id);
                        // Health sends only DisplayPercent, as a signed integer. Hp,
                        // LastDamageTime and Max are reset to 0.
                        ptrH.DisplayPercent = p.UnpackSInt32();
                        ptrH.Hp = 0;
                        ptrH.LastDamageTime = 0;
                        ptrH.Max = 0;
                    }
                }

                if (p.UnpackByte(1) == 0)
                {
                    ts.HostilityGroup.Clear();
                }
                else
                {
                    count = (int) p.UnpackUInt32(EntityCountBits) + 1;
                    ts.HostilityGroup.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        var id = p.UnpackUInt32();
                        var ptrHG = ts.HostilityGroup.SetAtIndex(i, id);
                        // HostilityLayer is sent as an unsigned integer and cast to the enum with
                        // no range check.
                        ptrHG.HostilityLayer = (HostilityLayer) p.UnpackUInt32();
                    }
                }

                // InsideInSteam is emptied without reading.
                ts.InsideInSteam.Clear();

                if (p.UnpackByte(1) == 0)
                {
                    ts.Invincibility.Clear();
                }
                else
                {
                    count = (int) p.UnpackUInt32(EntityCountBits) + 1;
                    ts.Invincibility.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        var id = p.UnpackUInt32();
                        var ptrI = ts.Invincibility.SetAtIndex(i, id);
                        // Invincibility rows keep their id and restart FadeTime at 0.
                        ptrI.FadeTime = 0;
                    }
                }

                if (p.UnpackByte(1) == 0)
                {
                    ts.Invisible.Clear();
                }
                else
                {
                    count = (int) p.UnpackUInt32(EntityCountBits) + 1;
                    ts.Invisible.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        var id = p.UnpackUInt32();
                        // Invisible rows are id-only.
                        var ptrI = ts.Invisible.SetAtIndex(i, id);
                    }
                }

                if (p.UnpackByte(1) == 0)
                {
                    ts.Kill.Clear();
                }
                else
                {
                    count = (int) p.UnpackUInt32(EntityCountBits) + 1;
                    ts.Kill.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        var id = p.UnpackUInt32();
                        var ptrK = ts.Kill.SetAtIndex(i, id);
                        // Kill rows read the Grenade flag, then the Medium, Source and Target
                        // entity ids, then WeaponInstanceId. Time is reset between the Target and
                        // WeaponInstanceId reads and consumes no bits. WeaponInstanceId stays a
                        // plain number, not a resolved reference.
                        ptrK.Grenade = p.UnpackBool();
                        var MediumId = p.UnpackUInt32();
                        if (MediumId == 0) ptrK.Medium = null;
                        else ptrK.Medium = ts[MediumId];
                        var SourceId = p.UnpackUInt32();
                        if (SourceId == 0) ptrK.Source = null;
                        else ptrK.Source = ts[SourceId];
                        var TargetId = p.UnpackUInt32();
                        if (TargetId == 0) ptrK.Target = null;
                        else ptrK.Target = ts[TargetId];
                        ptrK.Time = 0;
                        ptrK.WeaponInstanceId = p.UnpackUInt32();
                    }
                }

                if (p.UnpackByte(1) == 0)
                {
                    ts.LastDamageDirection.Clear();
                }
                else
                {
                    count = (int) p.UnpackUInt32(EntityCountBits) + 1;
                    ts.LastDamageDirection.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        var id = p.UnpackUInt32();
                        var ptrLDD = ts.LastDamageDirection.SetAtIndex(i, id);
                        // LastDamageDirectionVector is read through UnpackVector2 and is the row's
                        // only field.
                        ptrLDD.LastDamageDirectionVector = p.UnpackVector2();
                    }
                }

                // LineOfSight has no section and is emptied.
                ts.LineOfSight.Clear();

                if (p.UnpackByte(1) == 0)
                {
                    ts.MatchResult.Clear();
                }
                else
                {
                    count = (int) p.UnpackUInt32(EntityCountBits) + 1;
                    ts.MatchResult.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        var id = p.UnpackUInt32();
                        // MatchResult rows are id-only.
                        var ptrMR = ts.MatchResult.SetAtIndex(i, id);
                    }
                }

                if (p.UnpackByte(1) == 0)
                {
                    ts.Movement.Clear();
                }
                else
                {
                    count = (int) p.UnpackUInt32(EntityCountBits) + 1;
                    ts.Movement.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        var id = p.UnpackUInt32();
                        var ptrM = ts.Movement.SetAtIndex(i, id);
                        // Movement and MovementExact share a layout of one Vector2 velocity per
                        // row, but they are separate sections, each with its own flag and count.
                        ptrM.Velocity = p.UnpackVector2();
                    }
                }

                if (p.UnpackByte(1) == 0)
                {
                    ts.MovementExact.Clear();
                }
                else
                {
                    count = (int) p.UnpackUInt32(EntityCountBits) + 1;
                    ts.MovementExact.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        var id = p.UnpackUInt32();
                        var ptrME = ts.MovementExact.SetAtIndex(i, id);
                        ptrME.Velocity = p.UnpackVector2();
                    }
                }

                if (p.UnpackByte(1) == 0)
                {
                    ts.PhysicsDynamicBody.Clear();
                }
                else
                {
                    count = (int) p.UnpackUInt32(EntityCountBits) + 1;
                    ts.PhysicsDynamicBody.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        var id = p.UnpackUInt32();
                        var ptrPDB = ts.PhysicsDynamicBody.SetAtIndex(i, id);
                        // CollisionLayer is read as an unsigned integer and cast to the physics
                        // enum.
                        ptrPDB.CollisionLayer = (Common.Physics.CollisionLayer) p.UnpackUInt32();
                    }
                }

                if (p.UnpackByte(1) == 0)
                {
                    ts.Pickuper.Clear();
                }
                else
                {
                    count = (int) p.UnpackUInt32(EntityCountBits) + 1;
                    ts.Pickuper.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        var id = p.UnpackUInt32();
                        // Pickuper rows are id-only.
                        var ptrP = ts.Pickuper.SetAtIndex(i, id);
                    }
                }

                // Random and Regeneration take no bits and are emptied.
                ts.Random.Clear();
                ts.Regeneration.Clear();

                if (p.UnpackByte(1) == 0)
                {
                    ts.RequestAvatarSpawn.Clear();
                }
                else
                {
                    count = (int) p.UnpackUInt32(EntityCountBits) + 1;
                    ts.RequestAvatarSpawn.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        var id = p.UnpackUInt32();
                        var ptrRAS = ts.RequestAvatarSpawn.SetAtIndex(i, id);
                        // RequestAvatarSpawn reads RequestTime before Time, both signed.
                        ptrRAS.RequestTime = p.UnpackSInt32();
                        ptrRAS.Time = p.UnpackSInt32();
                    }
                }

                // RequestSpawnAmmoPowerUp is emptied without reading.
                ts.RequestSpawnAmmoPowerUp.Clear();

                if (p.UnpackByte(1) == 0)
                {
                    ts.RequestSpawnBarrel.Clear();
                }
                else
                {
                    count = (int) p.UnpackUInt32(EntityCountBits) + 1;
                    ts.RequestSpawnBarrel.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        var id = p.UnpackUInt32();
                        var ptrRSB = ts.RequestSpawnBarrel.SetAtIndex(i, id);
                        // BarrelStatsId is read unsigned and Time signed. Each field must be read
                        // with the same method the writer used for it.
                        ptrRSB.BarrelStatsId = p.UnpackUInt32();
                        ptrRSB.Time = p.UnpackSInt32();
                    }
                }

                if (p.UnpackByte(1) == 0)
                {
                    ts.Score.Clear();
                }
                else
                {
                    count = (int) p.UnpackUInt32(EntityCountBits) + 1;
                    ts.Score.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        var id = p.UnpackUInt32();
                        var ptrScore = ts.Score.SetAtIndex(i, id);
                        // Score reads Assists, Deaths and Kills in that order, each as an unsigned
                        // integer.
                        ptrScore.Assists = p.UnpackUInt32();
                        ptrScore.Deaths = p.UnpackUInt32();
                        ptrScore.Kills = p.UnpackUInt32();
                    }
                }

                if (p.UnpackByte(1) == 0)
                {
                    ts.SelectedWeaponSlot.Clear();
                }
                else
                {
                    count = (int) p.UnpackUInt32(EntityCountBits) + 1;
                    ts.SelectedWeaponSlot.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        var id = p.UnpackUInt32();
                        var ptrSWS = ts.SelectedWeaponSlot.SetAtIndex(i, id);
                        // The selected slot is sent as an unsigned integer and cast to WeaponSlot.
                        ptrSWS.Current = (RuleBook.WeaponSlot) p.UnpackUInt32();
                    }
                }

                // SelectingTarget is emptied without reading.
                ts.SelectingTarget.Clear();

                if (p.UnpackByte(1) == 0)
                {
                    ts.Shield.Clear();
                }
                else
                {
                    count = (int) p.UnpackUInt32(EntityCountBits) + 1;
                    ts.Shield.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        var id = p.UnpackUInt32();
                        var ptrS = ts.Shield.SetAtIndex(i, id);
                        // Shield follows the Health layout: only DisplayPercent is read, as a
                        // signed integer, between the two reset fields Ap and Max.
                        ptrS.Ap = 0;
                        ptrS.DisplayPercent = p.UnpackSInt32();
                        ptrS.Max = 0;
                    }
                }

                if (p.UnpackByte(1) == 0)
                {
                    ts.ShieldRegenerationEvent.Clear();
                }
                else
                {
                    count = (int) p.UnpackUInt32(EntityCountBits) + 1;
                    ts.ShieldRegenerationEvent.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        var id = p.UnpackUInt32();
                        var ptrSRE = ts.ShieldRegenerationEvent.SetAtIndex(i, id);
                        // StartTime here is read unsigned, unlike the signed StartTime fields of
                        // the timer tables further down.
                        ptrSRE.StartTime = p.UnpackUInt32();
                    }
                }

                // ShootRequest takes no bits and is emptied.
                ts.ShootRequest.Clear();

                if (p.UnpackByte(1) == 0)
                {
                    ts.Shot.Clear();
                }
                else
                {
                    count = (int) p.UnpackUInt32(EntityCountBits) + 1;
                    ts.Shot.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        var id = p.UnpackUInt32();
                        var ptrS = ts.Shot.SetAtIndex(i, id);
                        // Shot reads IsShooting, the raw ShooterId and ShotTime, with
                        // ShotPlayerWorldTime reset in between, and resolves Target last.
                        // ShooterId is stored as a number, while Target becomes an entity
                        // reference.
                        ptrS.IsShooting = p.UnpackBool();
                        ptrS.ShooterId = p.UnpackUInt32();
                        ptrS.ShotPlayerWorldTime = 0;
                        ptrS.ShotTime = p.UnpackSInt32();
                        var TargetId = p.UnpackUInt32();
                        if (TargetId == 0) ptrS.Target = null;
                        else ptrS.Target = ts[TargetId];
                    }
                }

                // Five tables from ShotDamage to SpawnInZone are emptied in a row without reading
                // any bits, so the next read is StaticBurningEffect's flag.
                ts.ShotDamage.Clear();
                ts.ShotDamageAfflicted.Clear();
                ts.ShotTarget.Clear();
                ts.SpawnAvatar.Clear();
                ts.SpawnInZone.Clear();

                if (p.UnpackByte(1) == 0)
                {
                    ts.StaticBurningEffect.Clear();
                }
                else
                {
                    count = (int) p.UnpackUInt32(EntityCountBits) + 1;
                    ts.StaticBurningEffect.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        var id = p.UnpackUInt32();
                        var ptrSBE = ts.StaticBurningEffect.SetAtIndex(i, id);
                        // BurningTick and OwnerId are reset to 0. TargetId and WeaponId are read
                        // as raw unsigned numbers and are not looked up.
                        ptrSBE.BurningTick = 0;
                        ptrSBE.OwnerId = 0;
                        ptrSBE.TargetId = p.UnpackUInt32();
                        ptrSBE.WeaponId = p.UnpackUInt32();
                    }
                }

                if (p.UnpackByte(1) == 0)
                {
                    ts.StaticSlowingEffect.Clear();
                }
                else
                {
                    count = (int) p.UnpackUInt32(EntityCountBits) + 1;
                    ts.StaticSlowingEffect.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        var id = p.UnpackUInt32();
                        var ptrSSE = ts.StaticSlowingEffect.SetAtIndex(i, id);
                        // StaticSlowingEffect stores TargetId as a raw number and Value as a
                        // float.
                        ptrSSE.TargetId = p.UnpackUInt32();
                        ptrSSE.Value = p.UnpackFloat();
                    }
                }

                if (p.UnpackByte(1) == 0)
                {
                    ts.ThrowingGrenade.Clear();
                }
                else
                {
                    count = (int) p.UnpackUInt32(EntityCountBits) + 1;
                    ts.ThrowingGrenade.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        var id = p.UnpackUInt32();
                        var ptrTG = ts.ThrowingGrenade.SetAtIndex(i, id);
                        // ThrowingGrenade rows keep only their id; aim magnitude, finish time and
                        // throw angle are reset.
                        ptrTG.AimMagnitude = 0;
                        ptrTG.FinishTime = 0;
                        ptrTG.ThrowAngle = 0;
                    }
                }

                // ThrowingGrenadeRequest is emptied without reading.
                ts.ThrowingGrenadeRequest.Clear();

                if (p.UnpackByte(1) == 0)
                {
                    ts.TimerBurningEffect.Clear();
                }
                else
                {
                    count = (int) p.UnpackUInt32(EntityCountBits) + 1;
                    ts.TimerBurningEffect.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        var id = p.UnpackUInt32();
                        var ptrTBE = ts.TimerBurningEffect.SetAtIndex(i, id);
                        // TimerBurningEffect reads FinishTime and StartTime, both signed, with
                        // four damage and tick fields reset between them. Those resets consume no
                        // bits, so the StartTime read directly follows the FinishTime read in the
                        // stream.
                        ptrTBE.FinishTime = p.UnpackSInt32();
                        ptrTBE.InitBurningDamage = 0;
                        ptrTBE.NextTimeTick = 0;
                        ptrTBE.PerTickDamage = 0;
                        ptrTBE.StartTime = p.UnpackSInt32();
                        ptrTBE.TotalDamage = 0;
                    }
                }

                if (p.UnpackByte(1) == 0)
                {
                    ts.TimerSlowingEffect.Clear();
                }
                else
                {
                    count = (int) p.UnpackUInt32(EntityCountBits) + 1;
                    ts.TimerSlowingEffect.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        var id = p.UnpackUInt32();
                        var ptrTSE = ts.TimerSlowingEffect.SetAtIndex(i, id);
                        // TimerSlowingEffect reads FinishTime, then StartTime, both signed.
                        ptrTSE.FinishTime = p.UnpackSInt32();
                        ptrTSE.StartTime = p.UnpackSInt32();
                    }
                }

                if (p.UnpackByte(1) == 0)
                {
                    ts.Transform.Clear();
                }
                else
                {
                    count = (int) p.UnpackUInt32(EntityCountBits) + 1;
                    ts.Transform.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        var id = p.UnpackUInt32();
                        var ptrT = ts.Transform.SetAtIndex(i, id);
                        // Transform and TransformExact each read Angle as a float, then Position
                        // as a Vector2.
                        ptrT.Angle = p.UnpackFloat();
                        ptrT.Position = p.UnpackVector2();
                    }
                }

                if (p.UnpackByte(1) == 0)
                {
                    ts.TransformExact.Clear();
                }
                else
                {
                    count = (int) p.UnpackUInt32(EntityCountBits) + 1;
                    ts.TransformExact.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        var id = p.UnpackUInt32();
                        var ptrTE = ts.TransformExact.SetAtIndex(i, id);
                        ptrTE.Angle = p.UnpackFloat();
                        ptrTE.Position = p.UnpackVector2();
                    }
                }

                if (p.UnpackByte(1) == 0)
                {
                    ts.Weapon.Clear();
                }
                else
                {
                    count = (int) p.UnpackUInt32(EntityCountBits) + 1;
                    ts.Weapon.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        var id = p.UnpackUInt32();
                        var ptrW = ts.Weapon.SetAtIndex(i, id);
                        // Weapon reads ItemInstanceId as a plain number, Owner as a resolved
                        // reference, then Slot cast to WeaponSlot.
                        ptrW.ItemInstanceId = p.UnpackUInt32();
                        var OwnerId = p.UnpackUInt32();
                        if (OwnerId == 0) ptrW.Owner = null;
                        else ptrW.Owner = ts[OwnerId];
                        ptrW.Slot = (RuleBook.WeaponSlot) p.UnpackUInt32();
                    }
                }

                if (p.UnpackByte(1) == 0)
                {
                    ts.WeaponAmmo.Clear();
                }
                else
                {
                    count = (int) p.UnpackUInt32(EntityCountBits) + 1;
                    ts.WeaponAmmo.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        var id = p.UnpackUInt32();
                        var ptrWA = ts.WeaponAmmo.SetAtIndex(i, id);
                        // Ammo in clip, ammo in reserve and LastShotTime are all read as signed
                        // integers.
                        ptrWA.AmmoInClip = p.UnpackSInt32();
                        ptrWA.AmmoInReserve = p.UnpackSInt32();
                        ptrWA.LastShotTime = p.UnpackSInt32();
                    }
                }

                // WeaponCustomisation is emptied without reading.
                ts.WeaponCustomisation.Clear();

                if (p.UnpackByte(1) == 0)
                {
                    ts.WeaponDamageChanging.Clear();
                }
                else
                {
                    count = (int) p.UnpackUInt32(EntityCountBits) + 1;
                    ts.WeaponDamageChanging.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        var id = p.UnpackUInt32();
                        var ptrWDC = ts.WeaponDamageChanging.SetAtIndex(i, id);
                        // WeaponDamageChanging reads Multiplier as a float, Time as a signed
                        // integer, then Trend as an unsigned integer cast to the enum.
                        ptrWDC.Multiplier = p.UnpackFloat();
                        ptrWDC.Time = p.UnpackSInt32();
                        ptrWDC.Trend = (WorldState.Weapons.WeaponDamageChangeTrend) p.UnpackUInt32();
                    }
                }

                if (p.UnpackByte(1) == 0)
                {
                    ts.WeaponDamageCharge.Clear();
                }
                else
                {
                    count = (int) p.UnpackUInt32(EntityCountBits) + 1;
                    ts.WeaponDamageCharge.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        var id = p.UnpackUInt32();
                        // WeaponDamageCharge rows are id-only.
                        var ptrWDE = ts.WeaponDamageCharge.SetAtIndex(i, id);
                    }
                }

                // WeaponDamageReduction, WeaponFloatingDamage and WeaponGetReady are emptied
                // without reading any bits.
                ts.WeaponDamageReduction.Clear();
                ts.WeaponFloatingDamage.Clear();
                ts.WeaponGetReady.Clear();

                if (p.UnpackByte(1) == 0)
                {
                    ts.WeaponHolstered.Clear();
                }
                else
                {
                    count = (int) p.UnpackUInt32(EntityCountBits) + 1;
                    ts.WeaponHolstered.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        // WeaponHolstered, WeaponLowered, WeaponPowershot and WeaponReady rows
                        // carry only ids. The sections for the holstering, lowering, reloading,
                        // rising and unholstering states carry a FinishTime instead.
                        var id = p.UnpackUInt32();
                        var ptrWH = ts.WeaponHolstered.SetAtIndex(i, id);
                    }
                }

                if (p.UnpackByte(1) == 0)
                {
                    ts.WeaponHolstering.Clear();
                }
                else
                {
                    count = (int) p.UnpackUInt32(EntityCountBits) + 1;
                    ts.WeaponHolstering.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        var id = p.UnpackUInt32();
                        var ptrWH = ts.WeaponHolstering.SetAtIndex(i, id);
                        // Each of those transitional weapon-state sections restores only a signed
                        // FinishTime per row.
                        ptrWH.FinishTime = p.UnpackSInt32();
                    }
                }

                if (p.UnpackByte(1) == 0)
                {
                    ts.WeaponLowered.Clear();
                }
                else
                {
                    count = (int) p.UnpackUInt32(EntityCountBits) + 1;
                    ts.WeaponLowered.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        var id = p.UnpackUInt32();
                        var ptrWL = ts.WeaponLowered.SetAtIndex(i, id);
                    }
                }

                if (p.UnpackByte(1) == 0)
                {
                    ts.WeaponLowering.Clear();
                }
                else
                {
                    count = (int) p.UnpackUInt32(EntityCountBits) + 1;
                    ts.WeaponLowering.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        var id = p.UnpackUInt32();
                        var ptrWL = ts.WeaponLowering.SetAtIndex(i, id);
                        ptrWL.FinishTime = p.UnpackSInt32();
                    }
                }

                if (p.UnpackByte(1) == 0)
                {
                    ts.WeaponPowershot.Clear();
                }
                else
                {
                    count = (int) p.UnpackUInt32(EntityCountBits) + 1;
                    ts.WeaponPowershot.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        var id = p.UnpackUInt32();
                        var ptrWP = ts.WeaponPowershot.SetAtIndex(i, id);
                    }
                }

                if (p.UnpackByte(1) == 0)
                {
                    ts.WeaponReady.Clear();
                }
                else
                {
                    count = (int) p.UnpackUInt32(EntityCountBits) + 1;
                    ts.WeaponReady.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        var id = p.UnpackUInt32();
                        var ptrWR = ts.WeaponReady.SetAtIndex(i, id);
                    }
                }

                if (p.UnpackByte(1) == 0)
                {
                    ts.WeaponReloading.Clear();
                }
                else
                {
                    count = (int) p.UnpackUInt32(EntityCountBits) + 1;
                    ts.WeaponReloading.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        var id = p.UnpackUInt32();
                        var ptrWR = ts.WeaponReloading.SetAtIndex(i, id);
                        ptrWR.FinishTime = p.UnpackSInt32();
                    }
                }

                if (p.UnpackByte(1) == 0)
                {
                    ts.WeaponRising.Clear();
                }
                else
                {
                    count = (int) p.UnpackUInt32(EntityCountBits) + 1;
                    ts.WeaponRising.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        var id = p.UnpackUInt32();
                        var ptrWR = ts.WeaponRising.SetAtIndex(i, id);
                        ptrWR.FinishTime = p.UnpackSInt32();
                    }
                }

                if (p.UnpackByte(1) == 0)
                {
                    ts.WeaponShooting.Clear();
                }
                else
                {
                    count = (int) p.UnpackUInt32(EntityCountBits) + 1;
                    ts.WeaponShooting.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        var id = p.UnpackUInt32();
                        var ptrWS = ts.WeaponShooting.SetAtIndex(i, id);
                        // BurstBulletCounter is read as a signed integer.
                        ptrWS.BurstBulletCounter = p.UnpackSInt32();
                    }
                }

                // WeaponShotLastBullet is emptied without reading.
                ts.WeaponShotLastBullet.Clear();

                if (p.UnpackByte(1) == 0)
                {
                    ts.WeaponStats.Clear();
                }
                else
                {
                    count = (int) p.UnpackUInt32(EntityCountBits) + 1;
                    ts.WeaponStats.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        var id = p.UnpackUInt32();
                        var ptrWS = ts.WeaponStats.SetAtIndex(i, id);
                        // As with CharacterStats, only which weapons have a WeaponStats row is
                        // restored: every field is reset to zero or false, and none is read from
                        // the stream.
                        ptrWS.AimingAssistConeAngle = 0;
                        ptrWS.Aoe = false;
                        ptrWS.BurningEffectDuration = 0;
                        ptrWS.BurningEffectEnabled = false;
                        ptrWS.BurningEffectTick = 0;
                        ptrWS.BurningEffectValue = 0;
                        ptrWS.BurstDelay = 0;
                        ptrWS.BurstSize = 0;
                        ptrWS.ChargeDecreasingTime = 0;
                        ptrWS.ChargeEnabled = false;
                        ptrWS.ChargeIncreasingTime = 0;
                        ptrWS.ChargeMaxDmgModifier = 0;
                        ptrWS.ChargeMinDmgModifier = 0;
                        ptrWS.ChargeSustainTime = 0;
                        ptrWS.ClipSize = 0;
                        ptrWS.CloseCombatAssistAngle = 0;
                        ptrWS.CloseCombatAssistDistance = 0;
                        ptrWS.Distance0 = 0;
                        ptrWS.Distance0DmgModifier = 0;
                        ptrWS.Distance1 = 0;
                        ptrWS.Distance1DmgModifier = 0;
                        ptrWS.Distance2 = 0;
                        ptrWS.Distance2DmgModifier = 0;
                        ptrWS.DistanceInfluenceEnabled = false;
                        ptrWS.HideWeaponDuration = 0;
                        ptrWS.InitialAmmoReserve = 0;
                        ptrWS.MaxAmmoReserve = 0;
                        ptrWS.Penetrating = false;
                        ptrWS.PowershotChargingTime = 0;
                        ptrWS.PowershotEnabled = false;
                        ptrWS.PowershotMaxDmgModifier = 0;
                        ptrWS.PowershotMinDmgModifier = 0;
                        ptrWS.PrecisionBonusConeAngle = 0;
                        ptrWS.PrecisionBonusDmgModifier = 0;
                        ptrWS.PrecisionBonusEnabled = false;
                        ptrWS.ReloadTime = 0;
                        ptrWS.ShootingConeAngle = 0;
                        ptrWS.ShootOnRelease = false;
                        ptrWS.ShotDamage = 0;
                        ptrWS.ShotDelay = 0;
                        ptrWS.ShotDistance = 0;
                        ptrWS.ShowWeaponDuration = 0;
                        ptrWS.SlowEffectDuration = 0;
                        ptrWS.SlowEffectEnabled = false;
                        ptrWS.SlowEffectValue = 0;
                    }
                }

                if (p.UnpackByte(1) == 0)
                {
                    ts.WeaponUnholstering.Clear();
                }
                else
                {
                    count = (int) p.UnpackUInt32(EntityCountBits) + 1;
                    ts.WeaponUnholstering.DestructiveResize(count);
                    for (int i = 0; i < count; i++)
                    {
                        var id = p.UnpackUInt32();
                        var ptrWU = ts.WeaponUnholstering.SetAtIndex(i, id);
                        // WeaponUnholstering is the last section, so after this read the stream is
                        // positioned just past the whole TableSet block.
                        ptrWU.FinishTime = p.UnpackSInt32();
                    }
                }
            }
        }
    }
}
