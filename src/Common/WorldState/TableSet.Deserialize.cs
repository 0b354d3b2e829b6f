/*
 * Reads a complete snapshot of a TableSet from a bit stream and overwrites the entity list and
 * every component table in place. The entity section comes first and fills _entityIds, an array
 * that maps a position to an id. Every later section names its owning entity, and any entity it
 * refers to, by position in that array, so no component can be decoded before it. Each transmitted
 * component starts with a one-bit presence flag, followed by a row count and the rows; components
 * that never appear in the stream are cleared without reading any bits. Fields that are not
 * carried are reset to zero, false or null, and quantized numbers are rebuilt from fixed offsets
 * and scales. The order and bit width of every read define the format, so changing one shifts
 * every field after it.
 */
namespace Aftermath.Common.WorldState
{
    public sealed partial class TableSet
    {
        public sealed partial class Packer
        {
            /// <summary>
            /// Fills ts from p in one forward pass. p must sit at the start of this block, and on
            /// return it sits just past the last WeaponUnholstering row. No length, marker or
            /// checksum is read, so the layout is known only from the sequence of calls below, and
            /// the producer of the stream must use exactly the same sequence and widths.
            /// </summary>
            public void Unpack(TableSet ts, Aftermath.Common.Packer.BitUnpacker p, Aftermath.Common.Packer.StringIntMap stringIntMap = null)
            {
                // Entity data
                ts.NextId = p.UnpackUInt32(32);
                // The entity count uses the shared EntityCountBits width, so that width caps how
                // many entities one snapshot can hold.
                int entityCount = (int)p.UnpackUInt32(EntityCountBits);
                // Entity storage is sized before the loop because the loop writes slots 0 through
                // entityCount - 1 of both _entityData and _entityIds directly by offset.
                ts.DiscardAndResizeEntities(entityCount);
                // Running previous id for delta decoding. Because it starts at 0, the first
                // entity's 4-bit value is taken relative to zero, so a first id from 1 to 15 needs
                // no escape.
                uint id = 0;
                // One iteration per entity. With a count of 0 the loop is skipped and no id bits
                // are consumed, but the component sections below are still read.
                for (int entityOffset = 0; entityOffset < entityCount; entityOffset++)
                {
                    // Ids are delta-coded in four bits: a value from 1 to 15 is added to the
                    // previous id, and 0 is an escape meaning a full 32-bit id follows. Example:
                    // previous 100 and delta 3 gives 103. A jump from 103 to 140 is a gap of 37,
                    // which does not fit, so 0 is sent and then 140.
                    uint idDelta = p.UnpackByte(4);
                    if (idDelta > 0)
                    {
                        idDelta = idDelta + id;
                    }
                    else
                    {
                        // Escape path: the absolute id replaces the running value, so the next
                        // delta is measured from here. This path is also the only way to encode an
                        // id that repeats or goes down, because a delta of 0 is reserved for the
                        // escape.
                        idDelta = p.UnpackUInt32(32);
                    }
                    // The id is stored twice: once in the entity record and once in the flat
                    // _entityIds array, which the component sections index by position.
                    ts._entityData[entityOffset].Id = idDelta;
                    ts._entityIds[entityOffset] = idDelta;
                    // Keeps the chain going from the decoded id whether it came from a delta or an
                    // escape.
                    id = idDelta;
                }
                // This width is reused for every component row count, every owner position and
                // every nullable reference. A nullable reference is sent as position + 1, with 0
                // meaning null, so with 5 entities references range from 0 to 5. The width comes
                // from ts._entityCount after the resize rather than from the local entityCount,
                // which is overwritten below.
                int refIndexBitCount = BitMath.CalcUsedBits((uint)ts._entityCount);

                // Component: ActiveCharacterModifier
                if (p.UnpackByte(1) == 0)
                {
                    // A zero presence bit means the stream has no rows for this table, so it is
                    // cleared and keeps nothing from the state it held before this call.
                    ts.ActiveCharacterModifier.Clear();
                }
                else
                {
                    // Row count for this component. From here on the local entityCount is reused
                    // to mean rows in the current table, not entities.
                    entityCount = (int)p.UnpackUInt32(refIndexBitCount);
                    // The table is sized to the row count before the loop writes rows 0 through
                    // count - 1 in stream order. A presence bit of 1 followed by a count of 0
                    // therefore leaves the table empty and reads no row bits.
                    ts.ActiveCharacterModifier.DestructiveResize(entityCount);
                    for (int entityOffset = 0; entityOffset < entityCount; entityOffset++)
                    {
                        // Each row starts with the owner's position in _entityIds. This is
                        // zero-based with no null offset, since a row always has an owner, and it
                        // is converted back to an id. Example: with _entityIds {7, 8, 12}, a
                        // stored 2 gives id 12.
                        id = ts._entityIds[p.UnpackUInt32(refIndexBitCount)];
                        int refIndex0;
                        // Row entityOffset is bound to the owning id, and the returned component
                        // receives the field values that follow in the stream.
                        var component = ts.ActiveCharacterModifier.SetAtIndex(entityOffset, id);
                        // Modifier ids take 14 bits, so only values from 0 to 16383 can be
                        // carried.
                        component.ModifierId = p.UnpackUInt32(14);
                        // Nullable entity reference: 0 means no entity, and any other value is
                        // position + 1 in _entityIds.
                        refIndex0 = (int)p.UnpackUInt32(refIndexBitCount);
                        if (refIndex0 == 0)
                        {
                            component.Subject = null;
                        }
                        else
                        {
                            // Example: a stored 3 selects _entityIds[2], and the entity is then
                            // looked up by that id through the TableSet indexer. Any entity in the
                            // snapshot can be referenced, including ones listed after the owner,
                            // because the whole entity list was built before any component.
                            component.Subject = ts[ts._entityIds[refIndex0 - 1]];
                        }
                    }
                }

                // Component: ActiveWeaponModifier
                if (p.UnpackByte(1) == 0)
                {
                    ts.ActiveWeaponModifier.Clear();
                }
                else
                {
                    // ActiveWeaponModifier uses the same row layout as ActiveCharacterModifier:
                    // owner position, a 14-bit modifier id, then a nullable subject reference.
                    entityCount = (int)p.UnpackUInt32(refIndexBitCount);
                    ts.ActiveWeaponModifier.DestructiveResize(entityCount);
                    for (int entityOffset = 0; entityOffset < entityCount; entityOffset++)
                    {
                        id = ts._entityIds[p.UnpackUInt32(refIndexBitCount)];
                        int refIndex0;
                        var component = ts.ActiveWeaponModifier.SetAtIndex(entityOffset, id);
                        // Same 14-bit range, 0 to 16383, as the character modifier id.
                        component.ModifierId = p.UnpackUInt32(14);
                        refIndex0 = (int)p.UnpackUInt32(refIndexBitCount);
                        if (refIndex0 == 0)
                        {
                            component.Subject = null;
                        }
                        else
                        {
                            component.Subject = ts[ts._entityIds[refIndex0 - 1]];
                        }
                    }
                }

                // Component: AiBattleData
                ts.AiBattleData.Clear();

                // Component: Aimable
                if (p.UnpackByte(1) == 0)
                {
                    ts.Aimable.Clear();
                }
                else
                {
                    // Aimable rows carry no fields, so the stream only records which entities have
                    // the component. AiBattleData, just before it, is cleared without reading
                    // anything.
                    entityCount = (int)p.UnpackUInt32(refIndexBitCount);
                    ts.Aimable.DestructiveResize(entityCount);
                    for (int entityOffset = 0; entityOffset < entityCount; entityOffset++)
                    {
                        id = ts._entityIds[p.UnpackUInt32(refIndexBitCount)];
                        var component = ts.Aimable.SetAtIndex(entityOffset, id);
                    }
                }

                // Component: Aiming
                if (p.UnpackByte(1) == 0)
                {
                    ts.Aiming.Clear();
                }
                else
                {
                    // Aiming is sent as presence only. The three fields set below are not in the
                    // stream.
                    entityCount = (int)p.UnpackUInt32(refIndexBitCount);
                    ts.Aiming.DestructiveResize(entityCount);
                    for (int entityOffset = 0; entityOffset < entityCount; entityOffset++)
                    {
                        id = ts._entityIds[p.UnpackUInt32(refIndexBitCount)];
                        var component = ts.Aiming.SetAtIndex(entityOffset, id);
                        // ClientTime, Direction and WorldTime are reset to zero and a default
                        // vector rather than read.
                        component.ClientTime = 0;
                        component.Direction = new Volatile.Vector2();
                        component.WorldTime = 0;
                    }
                }

                // Component: AmmoPowerUp
                if (p.UnpackByte(1) == 0)
                {
                    ts.AmmoPowerUp.Clear();
                }
                else
                {
                    entityCount = (int)p.UnpackUInt32(refIndexBitCount);
                    ts.AmmoPowerUp.DestructiveResize(entityCount);
                    for (int entityOffset = 0; entityOffset < entityCount; entityOffset++)
                    {
                        id = ts._entityIds[p.UnpackUInt32(refIndexBitCount)];
                        var component = ts.AmmoPowerUp.SetAtIndex(entityOffset, id);
                        // PickedUpAmmo is one boolean read and StatsId is a 14-bit value, read in
                        // that order.
                        component.PickedUpAmmo = p.UnpackBool();
                        component.StatsId = p.UnpackUInt32(14);
                    }
                }

                // Component: AmmoToAdd
                ts.AmmoToAdd.Clear();

                // Component: AssistByKilling
                ts.AssistByKilling.Clear();

                // Component: AssistedAimingUser
                if (p.UnpackByte(1) == 0)
                {
                    ts.AssistedAimingUser.Clear();
                }
                else
                {
                    // AssistedAimingUser is another presence-only table. AmmoToAdd and
                    // AssistByKilling before it, and AssistTracking after it, are cleared without
                    // consuming bits.
                    entityCount = (int)p.UnpackUInt32(refIndexBitCount);
                    ts.AssistedAimingUser.DestructiveResize(entityCount);
                    for (int entityOffset = 0; entityOffset < entityCount; entityOffset++)
                    {
                        id = ts._entityIds[p.UnpackUInt32(refIndexBitCount)];
                        var component = ts.AssistedAimingUser.SetAtIndex(entityOffset, id);
                    }
                }

                // Component: AssistTracking
                ts.AssistTracking.Clear();

                // Component: Avatar
                if (p.UnpackByte(1) == 0)
                {
                    ts.Avatar.Clear();
                }
                else
                {
                    entityCount = (int)p.UnpackUInt32(refIndexBitCount);
                    ts.Avatar.DestructiveResize(entityCount);
                    for (int entityOffset = 0; entityOffset < entityCount; entityOffset++)
                    {
                        id = ts._entityIds[p.UnpackUInt32(refIndexBitCount)];
                        var component = ts.Avatar.SetAtIndex(entityOffset, id);
                        // Neither Avatar timing field is transmitted, so both start at zero after
                        // unpacking.
                        component.DeltaTimeWithClient = 0;
                        component.LastInputTime = 0;
                    }
                }

                // Component: BarrierShield
                if (p.UnpackByte(1) == 0)
                {
                    ts.BarrierShield.Clear();
                }
                else
                {
                    entityCount = (int)p.UnpackUInt32(refIndexBitCount);
                    ts.BarrierShield.DestructiveResize(entityCount);
                    for (int entityOffset = 0; entityOffset < entityCount; entityOffset++)
                    {
                        id = ts._entityIds[p.UnpackUInt32(refIndexBitCount)];
                        int refIndex0;
                        var component = ts.BarrierShield.SetAtIndex(entityOffset, id);
                        // The damage reduction is sent as thousandths in EntityCountBits bits, so
                        // a raw 250 gives 0.25. The trailing "- 0" leaves the value unchanged, as
                        // it does in every decoding line below that has it.
                        component.BarrierDamageReductionPercent = 0.001f * p.UnpackUInt32(EntityCountBits) - 0;
                        // The finish time is a 16-bit unsigned value cast to int, so it lies
                        // between 0 and 65535 and never comes out negative.
                        component.BarrierFinishTime = (int)p.UnpackUInt32(16);
                        // Lifetime is read as a full float, not quantized.
                        component.BarrierLifetime = p.UnpackFloat();
                        // The radius is stored in hundredths, offset by -50, in 14 bits, which
                        // covers -50 to 113.83. Example: a raw 5300 gives -50 + 53 = 3.0.
                        component.BarrierRadius = -50f + 0.01f * p.UnpackUInt32(14) - 0;
                        // BlockedDamageByBarrier is not sent and starts at zero.
                        component.BlockedDamageByBarrier = 0;
                        // Owner is a nullable reference read after the four value fields. The
                        // order matters because each read consumes the bits the next one would
                        // otherwise see.
                        refIndex0 = (int)p.UnpackUInt32(refIndexBitCount);
                        if (refIndex0 == 0)
                        {
                            component.Owner = null;
                        }
                        else
                        {
                            component.Owner = ts[ts._entityIds[refIndex0 - 1]];
                        }
                    }
                }

                // Component: Beacon
                if (p.UnpackByte(1) == 0)
                {
                    ts.Beacon.Clear();
                }
                else
                {
                    entityCount = (int)p.UnpackUInt32(refIndexBitCount);
                    ts.Beacon.DestructiveResize(entityCount);
                    for (int entityOffset = 0; entityOffset < entityCount; entityOffset++)
                    {
                        id = ts._entityIds[p.UnpackUInt32(refIndexBitCount)];
                        var component = ts.Beacon.SetAtIndex(entityOffset, id);
                        // Beacon fields are read in this fixed order: 14-bit capture team, 16-bit
                        // elapsed time, 14-bit stats id, 14-bit team.
                        component.CaptureTeamId = p.UnpackUInt32(14);
                        component.ElapsedTime = p.UnpackUInt32(16);
                        component.StatsId = p.UnpackUInt32(14);
                        component.TeamId = p.UnpackUInt32(14);
                    }
                }

                // Component: BeaconInvader
                if (p.UnpackByte(1) == 0)
                {
                    ts.BeaconInvader.Clear();
                }
                else
                {
                    entityCount = (int)p.UnpackUInt32(refIndexBitCount);
                    ts.BeaconInvader.DestructiveResize(entityCount);
                    for (int entityOffset = 0; entityOffset < entityCount; entityOffset++)
                    {
                        id = ts._entityIds[p.UnpackUInt32(refIndexBitCount)];
                        var component = ts.BeaconInvader.SetAtIndex(entityOffset, id);
                        // BeaconInvader holds only a 14-bit team id. The Bot table that follows is
                        // cleared without reading.
                        component.TeamId = p.UnpackUInt32(14);
                    }
                }

                // Component: Bot
                ts.Bot.Clear();

                // Component: ChangeWeapon
                if (p.UnpackByte(1) == 0)
                {
                    ts.ChangeWeapon.Clear();
                }
                else
                {
                    entityCount = (int)p.UnpackUInt32(refIndexBitCount);
                    ts.ChangeWeapon.DestructiveResize(entityCount);
                    for (int entityOffset = 0; entityOffset < entityCount; entityOffset++)
                    {
                        id = ts._entityIds[p.UnpackUInt32(refIndexBitCount)];
                        int refIndex0;
                        var component = ts.ChangeWeapon.SetAtIndex(entityOffset, id);
                        // From and To are two nullable references read back to back, From first.
                        // Swapping the two reads would swap the source and destination weapons.
                        refIndex0 = (int)p.UnpackUInt32(refIndexBitCount);
                        if (refIndex0 == 0)
                        {
                            component.From = null;
                        }
                        else
                        {
                            component.From = ts[ts._entityIds[refIndex0 - 1]];
                        }
                        // Second reference, with the same 0-or-position-plus-one encoding as From.
                        refIndex0 = (int)p.UnpackUInt32(refIndexBitCount);
                        if (refIndex0 == 0)
                        {
                            component.To = null;
                        }
                        else
                        {
                            component.To = ts[ts._entityIds[refIndex0 - 1]];
                        }
                    }
                }

                // Component: CharacterRotation
                if (p.UnpackByte(1) == 0)
                {
                    ts.CharacterRotation.Clear();
                }
                else
                {
                    entityCount = (int)p.UnpackUInt32(refIndexBitCount);
                    ts.CharacterRotation.DestructiveResize(entityCount);
                    for (int entityOffset = 0; entityOffset < entityCount; entityOffset++)
                    {
                        id = ts._entityIds[p.UnpackUInt32(refIndexBitCount)];
                        var component = ts.CharacterRotation.SetAtIndex(entityOffset, id);
                        // ToAngle is sent as a full float, unlike the quantized angle in
                        // Transform.
                        component.ToAngle = p.UnpackFloat();
                    }
                }

                // Component: CharacterStats
                if (p.UnpackByte(1) == 0)
                {
                    ts.CharacterStats.Clear();
                }
                else
                {
                    entityCount = (int)p.UnpackUInt32(refIndexBitCount);
                    ts.CharacterStats.DestructiveResize(entityCount);
                    for (int entityOffset = 0; entityOffset < entityCount; entityOffset++)
                    {
                        id = ts._entityIds[p.UnpackUInt32(refIndexBitCount)];
                        // CharacterStats contributes only its presence. Every stat field below is
                        // reset to zero or false instead of read, so none of these values reaches
                        // this side through the stream.
                        var component = ts.CharacterStats.SetAtIndex(entityOffset, id);
                        component.ExitFromInvisibilityTime = 0f;
                        component.GrenadeBarrierDamageReduction = 0f;
                        component.GrenadeBarrierLifetime = 0f;
                        component.GrenadeBarrierMode = false;
                        component.GrenadeContactExplosingMode = false;
                        component.GrenadeCooldownTime = 0f;
                        component.GrenadeExplosingDamageMode = false;
                        component.GrenadeExplosingMaxDamage = 0;
                        component.GrenadeExplosingMinDamage = 0;
                        component.GrenadeExplosingRadius = 0f;
                        component.GrenadeExplosingTime = 0f;
                        component.GrenadeHealLifetime = 0f;
                        component.GrenadeHealMode = false;
                        component.GrenadeHealStrength = 0;
                        component.GrenadeThrowingTime = 0f;
                        component.HealRadius = 0f;
                        component.HealSpeed = 0f;
                        component.InvisibilityCooldownTime = 0f;
                        component.Invisible = false;
                        component.MaxHealth = 0;
                        component.MaxShield = 0;
                        component.RegenerationDelay = 0f;
                        component.RegenerationSpeed = 0f;
                        component.ReviveTimeSeconds = 0f;
                        component.RunSpeed = 0f;
                        component.ShieldGainAssist = 0f;
                        component.ShieldGainKill = 0f;
                        component.SwitchFromGrenadeTime = 0f;
                        component.SwitchToGrenadeTime = 0f;
                        component.TurnSpeed = 0f;
                        component.WalkSpeed = 0f;
                    }
                }

                // Component: ClientWeaponChargeProgress
                ts.ClientWeaponChargeProgress.Clear();

                // Component: CurrentTarget
                if (p.UnpackByte(1) == 0)
                {
                    ts.CurrentTarget.Clear();
                }
                else
                {
                    entityCount = (int)p.UnpackUInt32(refIndexBitCount);
                    ts.CurrentTarget.DestructiveResize(entityCount);
                    for (int entityOffset = 0; entityOffset < entityCount; entityOffset++)
                    {
                        id = ts._entityIds[p.UnpackUInt32(refIndexBitCount)];
                        int refIndex0;
                        var component = ts.CurrentTarget.SetAtIndex(entityOffset, id);
                        // CloseCombat and FinishTime are reset, and only the target is
                        // transmitted. ClientWeaponChargeProgress above is cleared without
                        // reading.
                        component.CloseCombat = false;
                        component.FinishTime = 0;
                        // A target reference of 0 leaves the holder with no target.
                        refIndex0 = (int)p.UnpackUInt32(refIndexBitCount);
                        if (refIndex0 == 0)
                        {
                            component.Target = null;
                        }
                        else
                        {
                            component.Target = ts[ts._entityIds[refIndex0 - 1]];
                        }
                    }
                }

                // Component: CurrentWeapon
                if (p.UnpackByte(1) == 0)
                {
                    ts.CurrentWeapon.Clear();
                }
                else
                {
                    entityCount = (int)p.UnpackUInt32(refIndexBitCount);
                    ts.CurrentWeapon.DestructiveResize(entityCount);
                    for (int entityOffset = 0; entityOffset < entityCount; entityOffset++)
                    {
                        id = ts._entityIds[p.UnpackUInt32(refIndexBitCount)];
                        int refIndex0;
                        var component = ts.CurrentWeapon.SetAtIndex(entityOffset, id);
                        // Trigger state is a 3-bit enum, so only values 0 to 7 can be carried.
                        component.Trigger = (TriggerState)p.UnpackUInt32(3);
                        // The equipped weapon is a nullable reference, so a stored 0 leaves the
                        // holder with no current weapon.
                        refIndex0 = (int)p.UnpackUInt32(refIndexBitCount);
                        if (refIndex0 == 0)
                        {
                            component.Weapon = null;
                        }
                        else
                        {
                            component.Weapon = ts[ts._entityIds[refIndex0 - 1]];
                        }
                    }
                }

                // Component: Damage
                ts.Damage.Clear();

                // Component: DamageAiInfo
                ts.DamageAiInfo.Clear();

                // Component: DamageMarker
                if (p.UnpackByte(1) == 0)
                {
                    ts.DamageMarker.Clear();
                }
                else
                {
                    entityCount = (int)p.UnpackUInt32(refIndexBitCount);
                    ts.DamageMarker.DestructiveResize(entityCount);
                    for (int entityOffset = 0; entityOffset < entityCount; entityOffset++)
                    {
                        id = ts._entityIds[p.UnpackUInt32(refIndexBitCount)];
                        int refIndex0;
                        var component = ts.DamageMarker.SetAtIndex(entityOffset, id);
                        // DamageMarker reads Source and then Target, both nullable references.
                        // Damage and DamageAiInfo above are cleared without reading bits.
                        refIndex0 = (int)p.UnpackUInt32(refIndexBitCount);
                        if (refIndex0 == 0)
                        {
                            component.Source = null;
                        }
                        else
                        {
                            component.Source = ts[ts._entityIds[refIndex0 - 1]];
                        }
                        refIndex0 = (int)p.UnpackUInt32(refIndexBitCount);
                        if (refIndex0 == 0)
                        {
                            component.Target = null;
                        }
                        else
                        {
                            component.Target = ts[ts._entityIds[refIndex0 - 1]];
                        }
                        // Time is not sent and is set to zero.
                        component.Time = 0;
                    }
                }

                // Component: DamageNumber
                if (p.UnpackByte(1) == 0)
                {
                    ts.DamageNumber.Clear();
                }
                else
                {
                    entityCount = (int)p.UnpackUInt32(refIndexBitCount);
                    ts.DamageNumber.DestructiveResize(entityCount);
                    for (int entityOffset = 0; entityOffset < entityCount; entityOffset++)
                    {
                        id = ts._entityIds[p.UnpackUInt32(refIndexBitCount)];
                        int refIndex0;
                        var component = ts.DamageNumber.SetAtIndex(entityOffset, id);
                        // CreatedTime is a 16-bit unsigned value and Damage a full 32-bit value.
                        component.CreatedTime = p.UnpackUInt32(16);
                        component.Damage = p.UnpackUInt32(32);
                        // Progress uses 7 bits (0 to 127) and DamageType uses 3 bits (0 to 7).
                        component.DamageProgress = p.UnpackUInt32(7);
                        component.DamageType = (DamageSystems.DamageType)p.UnpackUInt32(3);
                        // Source and Target follow in that order, both nullable, after the four
                        // value fields.
                        refIndex0 = (int)p.UnpackUInt32(refIndexBitCount);
                        if (refIndex0 == 0)
                        {
                            component.Source = null;
                        }
                        else
                        {
                            component.Source = ts[ts._entityIds[refIndex0 - 1]];
                        }
                        refIndex0 = (int)p.UnpackUInt32(refIndexBitCount);
                        if (refIndex0 == 0)
                        {
                            component.Target = null;
                        }
                        else
                        {
                            component.Target = ts[ts._entityIds[refIndex0 - 1]];
                        }
                    }
                }

                // Component: DeleteActiveModifiers
                ts.DeleteActiveModifiers.Clear();

                // Component: DestroyAmmoPowerUp
                ts.DestroyAmmoPowerUp.Clear();

                // Component: DestroyCharacter
                ts.DestroyCharacter.Clear();

                // Component: DestroyExplosiveBarrel
                ts.DestroyExplosiveBarrel.Clear();

                // Component: DynamicBoxCollider
                if (p.UnpackByte(1) == 0)
                {
                    ts.DynamicBoxCollider.Clear();
                }
                else
                {
                    // DeleteActiveModifiers, DestroyAmmoPowerUp, DestroyCharacter and
                    // DestroyExplosiveBarrel just above carry no stream data and are only cleared.
                    entityCount = (int)p.UnpackUInt32(refIndexBitCount);
                    ts.DynamicBoxCollider.DestructiveResize(entityCount);
                    for (int entityOffset = 0; entityOffset < entityCount; entityOffset++)
                    {
                        id = ts._entityIds[p.UnpackUInt32(refIndexBitCount)];
                        var component = ts.DynamicBoxCollider.SetAtIndex(entityOffset, id);
                        // Height is in hundredths with no offset, so a raw 150 gives 1.5 and the
                        // value cannot be negative.
                        component.Height = 0.01f * p.UnpackUInt32(EntityCountBits) - 0;
                        // RaycastRadius is a full float and Size is read with UnpackVector2, so
                        // neither goes through an offset or scale.
                        component.RaycastRadius = p.UnpackFloat();
                        component.Size = p.UnpackVector2();
                    }
                }

                // Component: DynamicCircleCollider
                if (p.UnpackByte(1) == 0)
                {
                    ts.DynamicCircleCollider.Clear();
                }
                else
                {
                    entityCount = (int)p.UnpackUInt32(refIndexBitCount);
                    ts.DynamicCircleCollider.DestructiveResize(entityCount);
                    for (int entityOffset = 0; entityOffset < entityCount; entityOffset++)
                    {
                        id = ts._entityIds[p.UnpackUInt32(refIndexBitCount)];
                        var component = ts.DynamicCircleCollider.SetAtIndex(entityOffset, id);
                        // Height and Radius use the same hundredths scale with no offset, for
                        // example a raw 75 gives 0.75. Height is read first.
                        component.Height = 0.01f * p.UnpackUInt32(EntityCountBits) - 0;
                        component.Radius = 0.01f * p.UnpackUInt32(EntityCountBits) - 0;
                    }
                }

                // Component: ExplosiveBarrel
                if (p.UnpackByte(1) == 0)
                {
                    ts.ExplosiveBarrel.Clear();
                }
                else
                {
                    entityCount = (int)p.UnpackUInt32(refIndexBitCount);
                    ts.ExplosiveBarrel.DestructiveResize(entityCount);
                    for (int entityOffset = 0; entityOffset < entityCount; entityOffset++)
                    {
                        // ExplosiveBarrel is presence only.
                        id = ts._entityIds[p.UnpackUInt32(refIndexBitCount)];
                        var component = ts.ExplosiveBarrel.SetAtIndex(entityOffset, id);
                    }
                }

                // Component: ExtinguishBurning
                if (p.UnpackByte(1) == 0)
                {
                    ts.ExtinguishBurning.Clear();
                }
                else
                {
                    entityCount = (int)p.UnpackUInt32(refIndexBitCount);
                    ts.ExtinguishBurning.DestructiveResize(entityCount);
                    for (int entityOffset = 0; entityOffset < entityCount; entityOffset++)
                    {
                        id = ts._entityIds[p.UnpackUInt32(refIndexBitCount)];
                        var component = ts.ExtinguishBurning.SetAtIndex(entityOffset, id);
                        // DeleteOnThisTick starts false. TargetId is a raw 32-bit id, not a
                        // position, so it is not resolved through _entityIds and is not checked
                        // against the entities read above.
                        component.DeleteOnThisTick = false;
                        component.TargetId = p.UnpackUInt32(32);
                    }
                }

                // Component: FloatingMessage
                if (p.UnpackByte(1) == 0)
                {
                    ts.FloatingMessage.Clear();
                }
                else
                {
                    entityCount = (int)p.UnpackUInt32(refIndexBitCount);
                    ts.FloatingMessage.DestructiveResize(entityCount);
                    for (int entityOffset = 0; entityOffset < entityCount; entityOffset++)
                    {
                        id = ts._entityIds[p.UnpackUInt32(refIndexBitCount)];
                        int refIndex0;
                        var component = ts.FloatingMessage.SetAtIndex(entityOffset, id);
                        // Owner is read before the message type, so each row is a reference
                        // followed by a 4-bit type.
                        refIndex0 = (int)p.UnpackUInt32(refIndexBitCount);
                        if (refIndex0 == 0)
                        {
                            component.Owner = null;
                        }
                        else
                        {
                            component.Owner = ts[ts._entityIds[refIndex0 - 1]];
                        }
                        // Time is not sent and is set to zero.
                        component.Time = 0;
                        // GameplayEventType is packed in 4 bits, which allows values 0 to 15.
                        component.Type = (FloatingMessages.GameplayEventType)p.UnpackUInt32(4);
                    }
                }

                // Component: GameplayEvent
                ts.GameplayEvent.Clear();

                // Component: Ghost
                if (p.UnpackByte(1) == 0)
                {
                    ts.Ghost.Clear();
                }
                else
                {
                    entityCount = (int)p.UnpackUInt32(refIndexBitCount);
                    ts.Ghost.DestructiveResize(entityCount);
                    for (int entityOffset = 0; entityOffset < entityCount; entityOffset++)
                    {
                        id = ts._entityIds[p.UnpackUInt32(refIndexBitCount)];
                        var component = ts.Ghost.SetAtIndex(entityOffset, id);
                        // InvisibilityEndTime is a 16-bit time followed by a single boolean.
                        // GameplayEvent before this is only cleared.
                        component.InvisibilityEndTime = (int)p.UnpackUInt32(16);
                        component.IsInHidingZone = p.UnpackBool();
                    }
                }

                // Component: GhostAbilityLock
                if (p.UnpackByte(1) == 0)
                {
                    ts.GhostAbilityLock.Clear();
                }
                else
                {
                    entityCount = (int)p.UnpackUInt32(refIndexBitCount);
                    ts.GhostAbilityLock.DestructiveResize(entityCount);
                    for (int entityOffset = 0; entityOffset < entityCount; entityOffset++)
                    {
                        id = ts._entityIds[p.UnpackUInt32(refIndexBitCount)];
                        var component = ts.GhostAbilityLock.SetAtIndex(entityOffset, id);
                        // The end time is a 16-bit unsigned value cast to int.
                        component.EndTime = (int)p.UnpackUInt32(16);
                    }
                }

                // Component: Grenade
                if (p.UnpackByte(1) == 0)
                {
                    ts.Grenade.Clear();
                }
                else
                {
                    entityCount = (int)p.UnpackUInt32(refIndexBitCount);
                    ts.Grenade.DestructiveResize(entityCount);
                    for (int entityOffset = 0; entityOffset < entityCount; entityOffset++)
                    {
                        id = ts._entityIds[p.UnpackUInt32(refIndexBitCount)];
                        int refIndex0;
                        var component = ts.Grenade.SetAtIndex(entityOffset, id);
                        // Grenade rows carry only the owner reference.
                        refIndex0 = (int)p.UnpackUInt32(refIndexBitCount);
                        if (refIndex0 == 0)
                        {
                            component.Owner = null;
                        }
                        else
                        {
                            component.Owner = ts[ts._entityIds[refIndex0 - 1]];
                        }
                    }
                }

                // Component: GrenadeCollision
                ts.GrenadeCollision.Clear();

                // Component: GrenadeCooldown
                if (p.UnpackByte(1) == 0)
                {
                    ts.GrenadeCooldown.Clear();
                }
                else
                {
                    entityCount = (int)p.UnpackUInt32(refIndexBitCount);
                    ts.GrenadeCooldown.DestructiveResize(entityCount);
                    for (int entityOffset = 0; entityOffset < entityCount; entityOffset++)
                    {
                        id = ts._entityIds[p.UnpackUInt32(refIndexBitCount)];
                        var component = ts.GrenadeCooldown.SetAtIndex(entityOffset, id);
                        // Same 16-bit end-time encoding as GhostAbilityLock. GrenadeCollision
                        // above is cleared without reading.
                        component.EndTime = (int)p.UnpackUInt32(16);
                    }
                }

                // Component: GrenadeExplosing
                ts.GrenadeExplosing.Clear();

                // Component: GrenadeExplosingTimer
                if (p.UnpackByte(1) == 0)
                {
                    ts.GrenadeExplosingTimer.Clear();
                }
                else
                {
                    entityCount = (int)p.UnpackUInt32(refIndexBitCount);
                    ts.GrenadeExplosingTimer.DestructiveResize(entityCount);
                    for (int entityOffset = 0; entityOffset < entityCount; entityOffset++)
                    {
                        id = ts._entityIds[p.UnpackUInt32(refIndexBitCount)];
                        var component = ts.GrenadeExplosingTimer.SetAtIndex(entityOffset, id);
                        // StartTime is 16 bits. GrenadeExplosing above is cleared without reading.
                        component.StartTime = (int)p.UnpackUInt32(16);
                    }
                }

                // Component: GrenadeInHand
                if (p.UnpackByte(1) == 0)
                {
                    ts.GrenadeInHand.Clear();
                }
                else
                {
                    entityCount = (int)p.UnpackUInt32(refIndexBitCount);
                    ts.GrenadeInHand.DestructiveResize(entityCount);
                    for (int entityOffset = 0; entityOffset < entityCount; entityOffset++)
                    {
                        id = ts._entityIds[p.UnpackUInt32(refIndexBitCount)];
                        var component = ts.GrenadeInHand.SetAtIndex(entityOffset, id);
                        // GrenadeInHand is presence only. Aim magnitude, angle and the area flag
                        // are reset here.
                        component.AimMagnitudeCompressed = 0f;
                        component.Angle = 0f;
                        component.GrenadeInCanceArea = false;
                    }
                }

                // Component: GrenadeMovement
                if (p.UnpackByte(1) == 0)
                {
                    ts.GrenadeMovement.Clear();
                }
                else
                {
                    entityCount = (int)p.UnpackUInt32(refIndexBitCount);
                    ts.GrenadeMovement.DestructiveResize(entityCount);
                    for (int entityOffset = 0; entityOffset < entityCount; entityOffset++)
                    {
                        id = ts._entityIds[p.UnpackUInt32(refIndexBitCount)];
                        var component = ts.GrenadeMovement.SetAtIndex(entityOffset, id);
                        // Only Height is sent, as a full float. Velocity and VerticalVelocity are
                        // reset to zero.
                        component.Height = p.UnpackFloat();
                        component.Velocity = new Volatile.Vector2();
                        component.VerticalVelocity = 0f;
                    }
                }

                // Component: GrenadeStats
                if (p.UnpackByte(1) == 0)
                {
                    ts.GrenadeStats.Clear();
                }
                else
                {
                    entityCount = (int)p.UnpackUInt32(refIndexBitCount);
                    ts.GrenadeStats.DestructiveResize(entityCount);
                    for (int entityOffset = 0; entityOffset < entityCount; entityOffset++)
                    {
                        id = ts._entityIds[p.UnpackUInt32(refIndexBitCount)];
                        var component = ts.GrenadeStats.SetAtIndex(entityOffset, id);
                        // Barrier reduction uses thousandths, like BarrierShield, so a raw 400
                        // gives 0.4.
                        component.GrenadeBarrierDamageReduction = 0.001f * p.UnpackUInt32(EntityCountBits) - 0;
                        component.GrenadeBarrierLifetime = p.UnpackFloat();
                        // Three booleans follow in this order: barrier mode, contact explosion
                        // mode, explosion damage mode.
                        component.GrenadeBarrierMode = p.UnpackBool();
                        component.GrenadeContactExplosingMode = p.UnpackBool();
                        component.GrenadeExplosingDamageMode = p.UnpackBool();
                        // Max and min damage are full 32-bit values, with max read first.
                        component.GrenadeExplosingMaxDamage = p.UnpackUInt32(32);
                        component.GrenadeExplosingMinDamage = p.UnpackUInt32(32);
                        // The explosion radius uses the -50 offset with hundredths in 14 bits, so
                        // a raw 5450 gives 4.5.
                        component.GrenadeExplosingRadius = -50f + 0.01f * p.UnpackUInt32(14) - 0;
                        // The remaining fields follow in this order: explosion time as a float,
                        // heal lifetime as a float, heal mode as a boolean, heal strength as 32
                        // bits.
                        component.GrenadeExplosingTime = p.UnpackFloat();
                        component.GrenadeHealLifetime = p.UnpackFloat();
                        component.GrenadeHealMode = p.UnpackBool();
                        component.GrenadeHealStrength = p.UnpackUInt32(32);
                    }
                }

                // Component: Heal
                if (p.UnpackByte(1) == 0)
                {
                    ts.Heal.Clear();
                }
                else
                {
                    entityCount = (int)p.UnpackUInt32(refIndexBitCount);
                    ts.Heal.DestructiveResize(entityCount);
                    for (int entityOffset = 0; entityOffset < entityCount; entityOffset++)
                    {
                        id = ts._entityIds[p.UnpackUInt32(refIndexBitCount)];
                        int refIndex0;
                        var component = ts.Heal.SetAtIndex(entityOffset, id);
                        // Hp and Source are not transmitted, so after unpacking Source is null
                        // even when Target is set.
                        component.Hp = 0;
                        component.Source = null;
                        refIndex0 = (int)p.UnpackUInt32(refIndexBitCount);
                        if (refIndex0 == 0)
                        {
                            component.Target = null;
                        }
                        else
                        {
                            component.Target = ts[ts._entityIds[refIndex0 - 1]];
                        }
                    }
                }

                // Component: Healable
                ts.Healable.Clear();

                // Component: Healer
                if (p.UnpackByte(1) == 0)
                {
                    ts.Healer.Clear();
                }
                else
                {
                    entityCount = (int)p.UnpackUInt32(refIndexBitCount);
                    ts.Healer.DestructiveResize(entityCount);
                    for (int entityOffset = 0; entityOffset < entityCount; entityOffset++)
                    {
                        id = ts._entityIds[p.UnpackUInt32(refIndexBitCount)];
                        var component = ts.Healer.SetAtIndex(entityOffset, id);
                        // HealRadius is a float, HealSpeed is reset, and StartHealTick is 16 bits.
                        // Healable above is cleared without reading.
                        component.HealRadius = p.UnpackFloat();
                        component.HealSpeed = 0f;
                        component.StartHealTick = (int)p.UnpackUInt32(16);
                    }
                }

                // Component: HealingPool
                if (p.UnpackByte(1) == 0)
                {
                    ts.HealingPool.Clear();
                }
                else
                {
                    entityCount = (int)p.UnpackUInt32(refIndexBitCount);
                    ts.HealingPool.DestructiveResize(entityCount);
                    for (int entityOffset = 0; entityOffset < entityCount; entityOffset++)
                    {
                        id = ts._entityIds[p.UnpackUInt32(refIndexBitCount)];
                        int refIndex0;
                        var component = ts.HealingPool.SetAtIndex(entityOffset, id);
                        // The fields are a 16-bit finish time, a float lifetime, 32-bit healing
                        // per second, and a radius in the -50-offset hundredths form, where a raw
                        // 5200 gives 2.0.
                        component.HealingFinishTime = (int)p.UnpackUInt32(16);
                        component.HealingLifetime = p.UnpackFloat();
                        component.HealingPerSecond = p.UnpackUInt32(32);
                        component.HealingRadius = -50f + 0.01f * p.UnpackUInt32(14) - 0;
                        // IsHealedOnce is not sent and starts as false.
                        component.IsHealedOnce = false;
                        // Owner is the last field of each HealingPool row.
                        refIndex0 = (int)p.UnpackUInt32(refIndexBitCount);
                        if (refIndex0 == 0)
                        {
                            component.Owner = null;
                        }
                        else
                        {
                            component.Owner = ts[ts._entityIds[refIndex0 - 1]];
                        }
                    }
                }

                // Component: Health
                if (p.UnpackByte(1) == 0)
                {
                    ts.Health.Clear();
                }
                else
                {
                    entityCount = (int)p.UnpackUInt32(refIndexBitCount);
                    ts.Health.DestructiveResize(entityCount);
                    for (int entityOffset = 0; entityOffset < entityCount; entityOffset++)
                    {
                        id = ts._entityIds[p.UnpackUInt32(refIndexBitCount)];
                        var component = ts.Health.SetAtIndex(entityOffset, id);
                        // Only the 7-bit display percent (0 to 127) is sent. Hp, LastDamageTime
                        // and Max are zeroed, so actual hit points cannot be recovered from this
                        // stream.
                        component.DisplayPercent = (int)p.UnpackUInt32(7);
                        component.Hp = 0;
                        component.LastDamageTime = 0;
                        component.Max = 0;
                    }
                }

                // Component: HostilityGroup
                if (p.UnpackByte(1) == 0)
                {
                    ts.HostilityGroup.Clear();
                }
                else
                {
                    entityCount = (int)p.UnpackUInt32(refIndexBitCount);
                    ts.HostilityGroup.DestructiveResize(entityCount);
                    for (int entityOffset = 0; entityOffset < entityCount; entityOffset++)
                    {
                        id = ts._entityIds[p.UnpackUInt32(refIndexBitCount)];
                        var component = ts.HostilityGroup.SetAtIndex(entityOffset, id);
                        // HostilityLayer fits in 2 bits, values 0 to 3.
                        component.HostilityLayer = (HostilityLayer)p.UnpackUInt32(2);
                    }
                }

                // Component: InsideInSteam
                ts.InsideInSteam.Clear();

                // Component: Invincibility
                if (p.UnpackByte(1) == 0)
                {
                    ts.Invincibility.Clear();
                }
                else
                {
                    entityCount = (int)p.UnpackUInt32(refIndexBitCount);
                    ts.Invincibility.DestructiveResize(entityCount);
                    for (int entityOffset = 0; entityOffset < entityCount; entityOffset++)
                    {
                        id = ts._entityIds[p.UnpackUInt32(refIndexBitCount)];
                        var component = ts.Invincibility.SetAtIndex(entityOffset, id);
                        // FadeTime is reset. InsideInSteam above is cleared without reading.
                        component.FadeTime = 0;
                    }
                }

                // Component: Invisible
                if (p.UnpackByte(1) == 0)
                {
                    ts.Invisible.Clear();
                }
                else
                {
                    entityCount = (int)p.UnpackUInt32(refIndexBitCount);
                    ts.Invisible.DestructiveResize(entityCount);
                    for (int entityOffset = 0; entityOffset < entityCount; entityOffset++)
                    {
                        // Invisible is presence only.
                        id = ts._entityIds[p.UnpackUInt32(refIndexBitCount)];
                        var component = ts.Invisible.SetAtIndex(entityOffset, id);
                    }
                }

                // Component: Kill
                if (p.UnpackByte(1) == 0)
                {
                    ts.Kill.Clear();
                }
                else
                {
                    entityCount = (int)p.UnpackUInt32(refIndexBitCount);
                    ts.Kill.DestructiveResize(entityCount);
                    for (int entityOffset = 0; entityOffset < entityCount; entityOffset++)
                    {
                        id = ts._entityIds[p.UnpackUInt32(refIndexBitCount)];
                        int refIndex0;
                        var component = ts.Kill.SetAtIndex(entityOffset, id);
                        // Kill rows read Grenade, then three nullable references in the order
                        // Medium, Source, Target, then the weapon instance id.
                        component.Grenade = p.UnpackBool();
                        refIndex0 = (int)p.UnpackUInt32(refIndexBitCount);
                        if (refIndex0 == 0)
                        {
                            component.Medium = null;
                        }
                        else
                        {
                            component.Medium = ts[ts._entityIds[refIndex0 - 1]];
                        }
                        refIndex0 = (int)p.UnpackUInt32(refIndexBitCount);
                        if (refIndex0 == 0)
                        {
                            component.Source = null;
                        }
                        else
                        {
                            component.Source = ts[ts._entityIds[refIndex0 - 1]];
                        }
                        refIndex0 = (int)p.UnpackUInt32(refIndexBitCount);
                        if (refIndex0 == 0)
                        {
                            component.Target = null;
                        }
                        else
                        {
                            component.Target = ts[ts._entityIds[refIndex0 - 1]];
                        }
                        // Time is not sent and is zeroed between the references and the last
                        // field, without consuming bits.
                        component.Time = 0;
                        // WeaponInstanceId is a full 32-bit value.
                        component.WeaponInstanceId = p.UnpackUInt32(32);
                    }
                }

                // Component: LastDamageDirection
                if (p.UnpackByte(1) == 0)
                {
                    ts.LastDamageDirection.Clear();
                }
                else
                {
                    entityCount = (int)p.UnpackUInt32(refIndexBitCount);
                    ts.LastDamageDirection.DestructiveResize(entityCount);
                    for (int entityOffset = 0; entityOffset < entityCount; entityOffset++)
                    {
                        id = ts._entityIds[p.UnpackUInt32(refIndexBitCount)];
                        var component = ts.LastDamageDirection.SetAtIndex(entityOffset, id);
                        // Each direction component is stored in thousandths, offset by -50, in 17
                        // bits, so it spans -50 to 81.071. Example: a raw 50000 gives 0 and a raw
                        // 51000 gives 1.0.
                        float sourceX = -50f + 0.001f * p.UnpackUInt32(17) - 0;
                        // Y uses the same encoding and is read after X.
                        float sourceY = -50f + 0.001f * p.UnpackUInt32(17) - 0;
                        component.LastDamageDirectionVector = new Volatile.Vector2(sourceX, sourceY);
                    }
                }

                // Component: LineOfSight
                ts.LineOfSight.Clear();

                // Component: MatchResult
                if (p.UnpackByte(1) == 0)
                {
                    ts.MatchResult.Clear();
                }
                else
                {
                    entityCount = (int)p.UnpackUInt32(refIndexBitCount);
                    ts.MatchResult.DestructiveResize(entityCount);
                    for (int entityOffset = 0; entityOffset < entityCount; entityOffset++)
                    {
                        id = ts._entityIds[p.UnpackUInt32(refIndexBitCount)];
                        // MatchResult is presence only. LineOfSight above is cleared without
                        // reading.
                        var component = ts.MatchResult.SetAtIndex(entityOffset, id);
                    }
                }

                // Component: Movement
                if (p.UnpackByte(1) == 0)
                {
                    ts.Movement.Clear();
                }
                else
                {
                    entityCount = (int)p.UnpackUInt32(refIndexBitCount);
                    ts.Movement.DestructiveResize(entityCount);
                    for (int entityOffset = 0; entityOffset < entityCount; entityOffset++)
                    {
                        id = ts._entityIds[p.UnpackUInt32(refIndexBitCount)];
                        var component = ts.Movement.SetAtIndex(entityOffset, id);
                        // Velocity components are coarse: 6 bits in half-unit steps from -15,
                        // which gives -15 to 16.5. Example: a raw 30 gives 0 and a raw 34 gives
                        // 2.0. MovementExact reads its velocity with UnpackVector2 instead.
                        float velocityX = -15f + 0.5f * p.UnpackUInt32(6) - 0;
                        // Y uses the same 6-bit half-step encoding, read after X.
                        float velocityY = -15f + 0.5f * p.UnpackUInt32(6) - 0;
                        component.Velocity = new Volatile.Vector2(velocityX, velocityY);
                    }
                }

                // Component: MovementExact
                if (p.UnpackByte(1) == 0)
                {
                    ts.MovementExact.Clear();
                }
                else
                {
                    entityCount = (int)p.UnpackUInt32(refIndexBitCount);
                    ts.MovementExact.DestructiveResize(entityCount);
                    for (int entityOffset = 0; entityOffset < entityCount; entityOffset++)
                    {
                        id = ts._entityIds[p.UnpackUInt32(refIndexBitCount)];
                        var component = ts.MovementExact.SetAtIndex(entityOffset, id);
                        // Velocity is read with UnpackVector2 and has no offset or scale.
                        component.Velocity = p.UnpackVector2();
                    }
                }

                // Component: PhysicsDynamicBody
                if (p.UnpackByte(1) == 0)
                {
                    ts.PhysicsDynamicBody.Clear();
                }
                else
                {
                    entityCount = (int)p.UnpackUInt32(refIndexBitCount);
                    ts.PhysicsDynamicBody.DestructiveResize(entityCount);
                    for (int entityOffset = 0; entityOffset < entityCount; entityOffset++)
                    {
                        id = ts._entityIds[p.UnpackUInt32(refIndexBitCount)];
                        var component = ts.PhysicsDynamicBody.SetAtIndex(entityOffset, id);
                        // CollisionLayer fits in 2 bits, values 0 to 3.
                        component.CollisionLayer = (Physics.CollisionLayer)p.UnpackUInt32(2);
                    }
                }

                // Component: Pickuper
                if (p.UnpackByte(1) == 0)
                {
                    ts.Pickuper.Clear();
                }
                else
                {
                    entityCount = (int)p.UnpackUInt32(refIndexBitCount);
                    ts.Pickuper.DestructiveResize(entityCount);
                    for (int entityOffset = 0; entityOffset < entityCount; entityOffset++)
                    {
                        id = ts._entityIds[p.UnpackUInt32(refIndexBitCount)];
                        // Pickuper is presence only. Random and Regeneration after it are cleared
                        // without reading.
                        var component = ts.Pickuper.SetAtIndex(entityOffset, id);
                    }
                }

                // Component: Random
                ts.Random.Clear();

                // Component: Regeneration
                ts.Regeneration.Clear();

                // Component: RequestAvatarSpawn
                if (p.UnpackByte(1) == 0)
                {
                    ts.RequestAvatarSpawn.Clear();
                }
                else
                {
                    entityCount = (int)p.UnpackUInt32(refIndexBitCount);
                    ts.RequestAvatarSpawn.DestructiveResize(entityCount);
                    for (int entityOffset = 0; entityOffset < entityCount; entityOffset++)
                    {
                        id = ts._entityIds[p.UnpackUInt32(refIndexBitCount)];
                        var component = ts.RequestAvatarSpawn.SetAtIndex(entityOffset, id);
                        // RequestTime and then Time, both 16-bit unsigned values cast to int.
                        component.RequestTime = (int)p.UnpackUInt32(16);
                        component.Time = (int)p.UnpackUInt32(16);
                    }
                }

                // Component: RequestSpawnAmmoPowerUp
                ts.RequestSpawnAmmoPowerUp.Clear();

                // Component: RequestSpawnBarrel
                if (p.UnpackByte(1) == 0)
                {
                    ts.RequestSpawnBarrel.Clear();
                }
                else
                {
                    entityCount = (int)p.UnpackUInt32(refIndexBitCount);
                    ts.RequestSpawnBarrel.DestructiveResize(entityCount);
                    for (int entityOffset = 0; entityOffset < entityCount; entityOffset++)
                    {
                        id = ts._entityIds[p.UnpackUInt32(refIndexBitCount)];
                        var component = ts.RequestSpawnBarrel.SetAtIndex(entityOffset, id);
                        // BarrelStatsId is 14 bits and Time is 16 bits. RequestSpawnAmmoPowerUp
                        // above is cleared without reading.
                        component.BarrelStatsId = p.UnpackUInt32(14);
                        component.Time = (int)p.UnpackUInt32(16);
                    }
                }

                // Component: Score
                if (p.UnpackByte(1) == 0)
                {
                    ts.Score.Clear();
                }
                else
                {
                    entityCount = (int)p.UnpackUInt32(refIndexBitCount);
                    ts.Score.DestructiveResize(entityCount);
                    for (int entityOffset = 0; entityOffset < entityCount; entityOffset++)
                    {
                        id = ts._entityIds[p.UnpackUInt32(refIndexBitCount)];
                        var component = ts.Score.SetAtIndex(entityOffset, id);
                        // Assists, deaths and kills share the EntityCountBits width, so each
                        // counter is limited to the range of that width.
                        component.Assists = p.UnpackUInt32(EntityCountBits);
                        component.Deaths = p.UnpackUInt32(EntityCountBits);
                        component.Kills = p.UnpackUInt32(EntityCountBits);
                    }
                }

                // Component: SelectedWeaponSlot
                if (p.UnpackByte(1) == 0)
                {
                    ts.SelectedWeaponSlot.Clear();
                }
                else
                {
                    entityCount = (int)p.UnpackUInt32(refIndexBitCount);
                    ts.SelectedWeaponSlot.DestructiveResize(entityCount);
                    for (int entityOffset = 0; entityOffset < entityCount; entityOffset++)
                    {
                        id = ts._entityIds[p.UnpackUInt32(refIndexBitCount)];
                        var component = ts.SelectedWeaponSlot.SetAtIndex(entityOffset, id);
                        // The weapon slot is a 2-bit enum, values 0 to 3.
                        component.Current = (RuleBook.WeaponSlot)p.UnpackUInt32(2);
                    }
                }

                // Component: SelectingTarget
                ts.SelectingTarget.Clear();

                // Component: Shield
                if (p.UnpackByte(1) == 0)
                {
                    ts.Shield.Clear();
                }
                else
                {
                    entityCount = (int)p.UnpackUInt32(refIndexBitCount);
                    ts.Shield.DestructiveResize(entityCount);
                    for (int entityOffset = 0; entityOffset < entityCount; entityOffset++)
                    {
                        id = ts._entityIds[p.UnpackUInt32(refIndexBitCount)];
                        var component = ts.Shield.SetAtIndex(entityOffset, id);
                        // Only the 7-bit display percent is sent, and Ap and Max are zeroed as in
                        // Health. SelectingTarget above is cleared without reading.
                        component.Ap = 0;
                        component.DisplayPercent = (int)p.UnpackUInt32(7);
                        component.Max = 0;
                    }
                }

                // Component: ShieldRegenerationEvent
                if (p.UnpackByte(1) == 0)
                {
                    ts.ShieldRegenerationEvent.Clear();
                }
                else
                {
                    entityCount = (int)p.UnpackUInt32(refIndexBitCount);
                    ts.ShieldRegenerationEvent.DestructiveResize(entityCount);
                    for (int entityOffset = 0; entityOffset < entityCount; entityOffset++)
                    {
                        id = ts._entityIds[p.UnpackUInt32(refIndexBitCount)];
                        var component = ts.ShieldRegenerationEvent.SetAtIndex(entityOffset, id);
                        // StartTime is 16 bits and stays unsigned, unlike most times in this
                        // method, which are cast to int.
                        component.StartTime = p.UnpackUInt32(16);
                    }
                }

                // Component: ShootRequest
                ts.ShootRequest.Clear();

                // Component: Shot
                if (p.UnpackByte(1) == 0)
                {
                    ts.Shot.Clear();
                }
                else
                {
                    entityCount = (int)p.UnpackUInt32(refIndexBitCount);
                    ts.Shot.DestructiveResize(entityCount);
                    for (int entityOffset = 0; entityOffset < entityCount; entityOffset++)
                    {
                        id = ts._entityIds[p.UnpackUInt32(refIndexBitCount)];
                        int refIndex0;
                        var component = ts.Shot.SetAtIndex(entityOffset, id);
                        // Shot rows contain a shooting flag, a raw 32-bit shooter id, a 16-bit
                        // shot time, then a nullable target reference. The shooter id is not a
                        // position and is not resolved through _entityIds.
                        component.IsShooting = p.UnpackBool();
                        component.ShooterId = p.UnpackUInt32(32);
                        // ShotPlayerWorldTime is not sent and is zeroed. ShootRequest above is
                        // cleared without reading.
                        component.ShotPlayerWorldTime = 0;
                        component.ShotTime = (int)p.UnpackUInt32(16);
                        refIndex0 = (int)p.UnpackUInt32(refIndexBitCount);
                        if (refIndex0 == 0)
                        {
                            component.Target = null;
                        }
                        else
                        {
                            component.Target = ts[ts._entityIds[refIndex0 - 1]];
                        }
                    }
                }

                // Component: ShotDamage
                ts.ShotDamage.Clear();

                // Component: ShotDamageAfflicted
                ts.ShotDamageAfflicted.Clear();

                // Component: ShotTarget
                ts.ShotTarget.Clear();

                // Component: SpawnAvatar
                ts.SpawnAvatar.Clear();

                // Component: SpawnInZone
                ts.SpawnInZone.Clear();

                // Component: StaticBurningEffect
                if (p.UnpackByte(1) == 0)
                {
                    // ShotDamage, ShotDamageAfflicted, ShotTarget, SpawnAvatar and SpawnInZone
                    // above carry nothing in the stream.
                    ts.StaticBurningEffect.Clear();
                }
                else
                {
                    entityCount = (int)p.UnpackUInt32(refIndexBitCount);
                    ts.StaticBurningEffect.DestructiveResize(entityCount);
                    for (int entityOffset = 0; entityOffset < entityCount; entityOffset++)
                    {
                        id = ts._entityIds[p.UnpackUInt32(refIndexBitCount)];
                        var component = ts.StaticBurningEffect.SetAtIndex(entityOffset, id);
                        // BurningTick and OwnerId are reset. TargetId and WeaponId are raw 32-bit
                        // ids, read in that order and not resolved through _entityIds.
                        component.BurningTick = 0;
                        component.OwnerId = 0;
                        component.TargetId = p.UnpackUInt32(32);
                        component.WeaponId = p.UnpackUInt32(32);
                    }
                }

                // Component: StaticSlowingEffect
                if (p.UnpackByte(1) == 0)
                {
                    ts.StaticSlowingEffect.Clear();
                }
                else
                {
                    entityCount = (int)p.UnpackUInt32(refIndexBitCount);
                    ts.StaticSlowingEffect.DestructiveResize(entityCount);
                    for (int entityOffset = 0; entityOffset < entityCount; entityOffset++)
                    {
                        id = ts._entityIds[p.UnpackUInt32(refIndexBitCount)];
                        var component = ts.StaticSlowingEffect.SetAtIndex(entityOffset, id);
                        // TargetId is a raw 32-bit id and Value a full float.
                        component.TargetId = p.UnpackUInt32(32);
                        component.Value = p.UnpackFloat();
                    }
                }

                // Component: ThrowingGrenade
                if (p.UnpackByte(1) == 0)
                {
                    ts.ThrowingGrenade.Clear();
                }
                else
                {
                    entityCount = (int)p.UnpackUInt32(refIndexBitCount);
                    ts.ThrowingGrenade.DestructiveResize(entityCount);
                    for (int entityOffset = 0; entityOffset < entityCount; entityOffset++)
                    {
                        id = ts._entityIds[p.UnpackUInt32(refIndexBitCount)];
                        var component = ts.ThrowingGrenade.SetAtIndex(entityOffset, id);
                        // ThrowingGrenade is presence only, and its aim and timing fields are
                        // reset.
                        component.AimMagnitude = 0f;
                        component.FinishTime = 0;
                        component.ThrowAngle = 0f;
                    }
                }

                // Component: ThrowingGrenadeRequest
                ts.ThrowingGrenadeRequest.Clear();

                // Component: TimerBurningEffect
                if (p.UnpackByte(1) == 0)
                {
                    ts.TimerBurningEffect.Clear();
                }
                else
                {
                    entityCount = (int)p.UnpackUInt32(refIndexBitCount);
                    ts.TimerBurningEffect.DestructiveResize(entityCount);
                    for (int entityOffset = 0; entityOffset < entityCount; entityOffset++)
                    {
                        id = ts._entityIds[p.UnpackUInt32(refIndexBitCount)];
                        var component = ts.TimerBurningEffect.SetAtIndex(entityOffset, id);
                        // These times are signed 32-bit reads, unlike the 16-bit unsigned times
                        // elsewhere, so negative values come through. FinishTime is read before
                        // StartTime. ThrowingGrenadeRequest above is cleared without reading.
                        component.FinishTime = p.UnpackSInt32(32);
                        // The damage and tick fields between the two times are zeroed, so only the
                        // time window is restored.
                        component.InitBurningDamage = 0;
                        component.NextTimeTick = 0;
                        component.PerTickDamage = 0;
                        component.StartTime = p.UnpackSInt32(32);
                        component.TotalDamage = 0;
                    }
                }

                // Component: TimerSlowingEffect
                if (p.UnpackByte(1) == 0)
                {
                    ts.TimerSlowingEffect.Clear();
                }
                else
                {
                    entityCount = (int)p.UnpackUInt32(refIndexBitCount);
                    ts.TimerSlowingEffect.DestructiveResize(entityCount);
                    for (int entityOffset = 0; entityOffset < entityCount; entityOffset++)
                    {
                        id = ts._entityIds[p.UnpackUInt32(refIndexBitCount)];
                        var component = ts.TimerSlowingEffect.SetAtIndex(entityOffset, id);
                        // Same signed 32-bit pair as TimerBurningEffect, with finish read first.
                        component.FinishTime = p.UnpackSInt32(32);
                        component.StartTime = p.UnpackSInt32(32);
                    }
                }

                // Component: Transform
                if (p.UnpackByte(1) == 0)
                {
                    ts.Transform.Clear();
                }
                else
                {
                    entityCount = (int)p.UnpackUInt32(refIndexBitCount);
                    ts.Transform.DestructiveResize(entityCount);
                    for (int entityOffset = 0; entityOffset < entityCount; entityOffset++)
                    {
                        id = ts._entityIds[p.UnpackUInt32(refIndexBitCount)];
                        var component = ts.Transform.SetAtIndex(entityOffset, id);
                        // The angle is stored in hundredths, offset by -pi as a float, in
                        // EntityCountBits bits. Example: a raw 314 gives about -0.0016, close to
                        // zero. How far above zero the angle can reach depends on that width.
                        component.Angle = -3.14159274f + 0.01f * p.UnpackUInt32(EntityCountBits) - 0;
                        // Position components are hundredths offset by -50 in 14 bits, covering
                        // -50 to 113.83. Example: a raw 5000 gives 0 and a raw 6250 gives 12.5.
                        float positionX = -50f + 0.01f * p.UnpackUInt32(14) - 0;
                        float positionY = -50f + 0.01f * p.UnpackUInt32(14) - 0;
                        // X is read before Y, and both are combined only after both reads.
                        component.Position = new Volatile.Vector2(positionX, positionY);
                    }
                }

                // Component: TransformExact
                if (p.UnpackByte(1) == 0)
                {
                    ts.TransformExact.Clear();
                }
                else
                {
                    entityCount = (int)p.UnpackUInt32(refIndexBitCount);
                    ts.TransformExact.DestructiveResize(entityCount);
                    for (int entityOffset = 0; entityOffset < entityCount; entityOffset++)
                    {
                        id = ts._entityIds[p.UnpackUInt32(refIndexBitCount)];
                        var component = ts.TransformExact.SetAtIndex(entityOffset, id);
                        // TransformExact sends the angle as a float and the position through
                        // UnpackVector2, without the offsets and scales Transform uses.
                        component.Angle = p.UnpackFloat();
                        component.Position = p.UnpackVector2();
                    }
                }

                // Component: Weapon
                if (p.UnpackByte(1) == 0)
                {
                    ts.Weapon.Clear();
                }
                else
                {
                    entityCount = (int)p.UnpackUInt32(refIndexBitCount);
                    ts.Weapon.DestructiveResize(entityCount);
                    for (int entityOffset = 0; entityOffset < entityCount; entityOffset++)
                    {
                        id = ts._entityIds[p.UnpackUInt32(refIndexBitCount)];
                        int refIndex0;
                        var component = ts.Weapon.SetAtIndex(entityOffset, id);
                        // ItemInstanceId is 14 bits. The owner reference and then the 2-bit slot
                        // follow, in that order.
                        component.ItemInstanceId = p.UnpackUInt32(14);
                        refIndex0 = (int)p.UnpackUInt32(refIndexBitCount);
                        if (refIndex0 == 0)
                        {
                            component.Owner = null;
                        }
                        else
                        {
                            component.Owner = ts[ts._entityIds[refIndex0 - 1]];
                        }
                        component.Slot = (RuleBook.WeaponSlot)p.UnpackUInt32(2);
                    }
                }

                // Component: WeaponAmmo
                if (p.UnpackByte(1) == 0)
                {
                    ts.WeaponAmmo.Clear();
                }
                else
                {
                    entityCount = (int)p.UnpackUInt32(refIndexBitCount);
                    ts.WeaponAmmo.DestructiveResize(entityCount);
                    for (int entityOffset = 0; entityOffset < entityCount; entityOffset++)
                    {
                        id = ts._entityIds[p.UnpackUInt32(refIndexBitCount)];
                        var component = ts.WeaponAmmo.SetAtIndex(entityOffset, id);
                        // Ammo counts are sent shifted up by one so that -1 can be carried.
                        // Example: a raw 0 gives -1 and a raw 31 gives 30.
                        component.AmmoInClip = -1 + (int)p.UnpackUInt32(EntityCountBits) - 0;
                        component.AmmoInReserve = -1 + (int)p.UnpackUInt32(EntityCountBits) - 0;
                        // LastShotTime is a 16-bit unsigned value cast to int.
                        component.LastShotTime = (int)p.UnpackUInt32(16);
                    }
                }

                // Component: WeaponCustomisation
                ts.WeaponCustomisation.Clear();

                // Component: WeaponDamageChanging
                if (p.UnpackByte(1) == 0)
                {
                    ts.WeaponDamageChanging.Clear();
                }
                else
                {
                    entityCount = (int)p.UnpackUInt32(refIndexBitCount);
                    ts.WeaponDamageChanging.DestructiveResize(entityCount);
                    for (int entityOffset = 0; entityOffset < entityCount; entityOffset++)
                    {
                        id = ts._entityIds[p.UnpackUInt32(refIndexBitCount)];
                        var component = ts.WeaponDamageChanging.SetAtIndex(entityOffset, id);
                        // Multiplier is a float, Time is 16 bits, and Trend is a 2-bit enum.
                        // WeaponCustomisation above is cleared without reading.
                        component.Multiplier = p.UnpackFloat();
                        component.Time = (int)p.UnpackUInt32(16);
                        component.Trend = (WorldState.Weapons.WeaponDamageChangeTrend)p.UnpackUInt32(2);
                    }
                }

                // Component: WeaponDamageCharge
                if (p.UnpackByte(1) == 0)
                {
                    ts.WeaponDamageCharge.Clear();
                }
                else
                {
                    entityCount = (int)p.UnpackUInt32(refIndexBitCount);
                    ts.WeaponDamageCharge.DestructiveResize(entityCount);
                    for (int entityOffset = 0; entityOffset < entityCount; entityOffset++)
                    {
                        id = ts._entityIds[p.UnpackUInt32(refIndexBitCount)];
                        // WeaponDamageCharge is presence only.
                        var component = ts.WeaponDamageCharge.SetAtIndex(entityOffset, id);
                    }
                }

                // Component: WeaponDamageReduction
                ts.WeaponDamageReduction.Clear();

                // Component: WeaponFloatingDamage
                ts.WeaponFloatingDamage.Clear();

                // Component: WeaponGetReady
                ts.WeaponGetReady.Clear();

                // Component: WeaponHolstered
                if (p.UnpackByte(1) == 0)
                {
                    ts.WeaponHolstered.Clear();
                }
                else
                {
                    // WeaponHolstered rows are presence only. WeaponDamageReduction,
                    // WeaponFloatingDamage and WeaponGetReady above are cleared without reading
                    // bits.
                    entityCount = (int)p.UnpackUInt32(refIndexBitCount);
                    ts.WeaponHolstered.DestructiveResize(entityCount);
                    for (int entityOffset = 0; entityOffset < entityCount; entityOffset++)
                    {
                        id = ts._entityIds[p.UnpackUInt32(refIndexBitCount)];
                        var component = ts.WeaponHolstered.SetAtIndex(entityOffset, id);
                    }
                }

                // Component: WeaponHolstering
                if (p.UnpackByte(1) == 0)
                {
                    ts.WeaponHolstering.Clear();
                }
                else
                {
                    entityCount = (int)p.UnpackUInt32(refIndexBitCount);
                    ts.WeaponHolstering.DestructiveResize(entityCount);
                    for (int entityOffset = 0; entityOffset < entityCount; entityOffset++)
                    {
                        id = ts._entityIds[p.UnpackUInt32(refIndexBitCount)];
                        var component = ts.WeaponHolstering.SetAtIndex(entityOffset, id);
                        // FinishTime is a 16-bit unsigned value cast to int. WeaponLowering,
                        // WeaponReloading, WeaponRising and WeaponUnholstering use this same
                        // single-field layout.
                        component.FinishTime = (int)p.UnpackUInt32(16);
                    }
                }

                // Component: WeaponLowered
                if (p.UnpackByte(1) == 0)
                {
                    ts.WeaponLowered.Clear();
                }
                else
                {
                    entityCount = (int)p.UnpackUInt32(refIndexBitCount);
                    ts.WeaponLowered.DestructiveResize(entityCount);
                    for (int entityOffset = 0; entityOffset < entityCount; entityOffset++)
                    {
                        id = ts._entityIds[p.UnpackUInt32(refIndexBitCount)];
                        // WeaponLowered is presence only, like WeaponHolstered, WeaponPowershot
                        // and WeaponReady.
                        var component = ts.WeaponLowered.SetAtIndex(entityOffset, id);
                    }
                }

                // Component: WeaponLowering
                if (p.UnpackByte(1) == 0)
                {
                    ts.WeaponLowering.Clear();
                }
                else
                {
                    entityCount = (int)p.UnpackUInt32(refIndexBitCount);
                    ts.WeaponLowering.DestructiveResize(entityCount);
                    for (int entityOffset = 0; entityOffset < entityCount; entityOffset++)
                    {
                        id = ts._entityIds[p.UnpackUInt32(refIndexBitCount)];
                        var component = ts.WeaponLowering.SetAtIndex(entityOffset, id);
                        // Same 16-bit finish time as WeaponHolstering.
                        component.FinishTime = (int)p.UnpackUInt32(16);
                    }
                }

                // Component: WeaponPowershot
                if (p.UnpackByte(1) == 0)
                {
                    ts.WeaponPowershot.Clear();
                }
                else
                {
                    entityCount = (int)p.UnpackUInt32(refIndexBitCount);
                    ts.WeaponPowershot.DestructiveResize(entityCount);
                    for (int entityOffset = 0; entityOffset < entityCount; entityOffset++)
                    {
                        id = ts._entityIds[p.UnpackUInt32(refIndexBitCount)];
                        var component = ts.WeaponPowershot.SetAtIndex(entityOffset, id);
                    }
                }

                // Component: WeaponReady
                if (p.UnpackByte(1) == 0)
                {
                    ts.WeaponReady.Clear();
                }
                else
                {
                    entityCount = (int)p.UnpackUInt32(refIndexBitCount);
                    ts.WeaponReady.DestructiveResize(entityCount);
                    for (int entityOffset = 0; entityOffset < entityCount; entityOffset++)
                    {
                        id = ts._entityIds[p.UnpackUInt32(refIndexBitCount)];
                        var component = ts.WeaponReady.SetAtIndex(entityOffset, id);
                    }
                }

                // Component: WeaponReloading
                if (p.UnpackByte(1) == 0)
                {
                    ts.WeaponReloading.Clear();
                }
                else
                {
                    entityCount = (int)p.UnpackUInt32(refIndexBitCount);
                    ts.WeaponReloading.DestructiveResize(entityCount);
                    for (int entityOffset = 0; entityOffset < entityCount; entityOffset++)
                    {
                        id = ts._entityIds[p.UnpackUInt32(refIndexBitCount)];
                        var component = ts.WeaponReloading.SetAtIndex(entityOffset, id);
                        // Reload finish time, using the same 16-bit encoding.
                        component.FinishTime = (int)p.UnpackUInt32(16);
                    }
                }

                // Component: WeaponRising
                if (p.UnpackByte(1) == 0)
                {
                    ts.WeaponRising.Clear();
                }
                else
                {
                    entityCount = (int)p.UnpackUInt32(refIndexBitCount);
                    ts.WeaponRising.DestructiveResize(entityCount);
                    for (int entityOffset = 0; entityOffset < entityCount; entityOffset++)
                    {
                        id = ts._entityIds[p.UnpackUInt32(refIndexBitCount)];
                        var component = ts.WeaponRising.SetAtIndex(entityOffset, id);
                        // Same 16-bit finish time as the other weapon state tables.
                        component.FinishTime = (int)p.UnpackUInt32(16);
                    }
                }

                // Component: WeaponShooting
                if (p.UnpackByte(1) == 0)
                {
                    ts.WeaponShooting.Clear();
                }
                else
                {
                    entityCount = (int)p.UnpackUInt32(refIndexBitCount);
                    ts.WeaponShooting.DestructiveResize(entityCount);
                    for (int entityOffset = 0; entityOffset < entityCount; entityOffset++)
                    {
                        id = ts._entityIds[p.UnpackUInt32(refIndexBitCount)];
                        var component = ts.WeaponShooting.SetAtIndex(entityOffset, id);
                        // BurstBulletCounter uses the EntityCountBits width rather than a fixed
                        // bit count.
                        component.BurstBulletCounter = (int)p.UnpackUInt32(EntityCountBits);
                    }
                }

                // Component: WeaponShotLastBullet
                ts.WeaponShotLastBullet.Clear();

                // Component: WeaponStats
                if (p.UnpackByte(1) == 0)
                {
                    ts.WeaponStats.Clear();
                }
                else
                {
                    entityCount = (int)p.UnpackUInt32(refIndexBitCount);
                    ts.WeaponStats.DestructiveResize(entityCount);
                    for (int entityOffset = 0; entityOffset < entityCount; entityOffset++)
                    {
                        id = ts._entityIds[p.UnpackUInt32(refIndexBitCount)];
                        // WeaponStats is presence only, and every stat field is reset rather than
                        // read. WeaponShotLastBullet above is cleared without reading.
                        var component = ts.WeaponStats.SetAtIndex(entityOffset, id);
                        component.AimingAssistConeAngle = 0f;
                        component.Aoe = false;
                        component.BurningEffectDuration = 0f;
                        component.BurningEffectEnabled = false;
                        component.BurningEffectTick = 0f;
                        component.BurningEffectValue = 0f;
                        component.BurstDelay = 0f;
                        component.BurstSize = 0;
                        component.ChargeDecreasingTime = 0f;
                        component.ChargeEnabled = false;
                        component.ChargeIncreasingTime = 0f;
                        component.ChargeMaxDmgModifier = 0f;
                        component.ChargeMinDmgModifier = 0f;
                        component.ChargeSustainTime = 0f;
                        component.ClipSize = 0;
                        component.CloseCombatAssistAngle = 0f;
                        component.CloseCombatAssistDistance = 0f;
                        component.Distance0 = 0f;
                        component.Distance0DmgModifier = 0f;
                        component.Distance1 = 0f;
                        component.Distance1DmgModifier = 0f;
                        component.Distance2 = 0f;
                        component.Distance2DmgModifier = 0f;
                        component.DistanceInfluenceEnabled = false;
                        component.HideWeaponDuration = 0f;
                        component.InitialAmmoReserve = 0;
                        component.MaxAmmoReserve = 0;
                        component.Penetrating = false;
                        component.PowershotChargingTime = 0f;
                        component.PowershotEnabled = false;
                        component.PowershotMaxDmgModifier = 0f;
                        component.PowershotMinDmgModifier = 0f;
                        component.PrecisionBonusConeAngle = 0f;
                        component.PrecisionBonusDmgModifier = 0f;
                        component.PrecisionBonusEnabled = false;
                        component.ReloadTime = 0f;
                        component.ShootingConeAngle = 0f;
                        component.ShootOnRelease = false;
                        component.ShotDamage = 0;
                        component.ShotDelay = 0f;
                        component.ShotDistance = 0f;
                        component.ShowWeaponDuration = 0f;
                        component.SlowEffectDuration = 0f;
                        component.SlowEffectEnabled = false;
                        component.SlowEffectValue = 0f;
                    }
                }

                // Component: WeaponUnholstering
                if (p.UnpackByte(1) == 0)
                {
                    ts.WeaponUnholstering.Clear();
                }
                else
                {
                    entityCount = (int)p.UnpackUInt32(refIndexBitCount);
                    ts.WeaponUnholstering.DestructiveResize(entityCount);
                    for (int entityOffset = 0; entityOffset < entityCount; entityOffset++)
                    {
                        id = ts._entityIds[p.UnpackUInt32(refIndexBitCount)];
                        var component = ts.WeaponUnholstering.SetAtIndex(entityOffset, id);
                        // This is the last read of the block, so after it p has consumed the whole
                        // TableSet snapshot.
                        component.FinishTime = (int)p.UnpackUInt32(16);
                    }
                }
            }
        }
    }
}
