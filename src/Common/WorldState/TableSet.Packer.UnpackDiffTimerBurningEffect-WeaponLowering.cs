namespace Aftermath.Common.WorldState
{
    using System.Collections.Generic;
    using Aftermath.Common;
    using Aftermath.Common.Packer;

    public sealed partial class TableSet
    {
        public sealed partial class Packer
        {

            private void UnpackDiffTimerBurningEffect(TableSet ts1, TableSet ts2, BitUnpacker p, Aftermath.Common.Packer.StringIntMap stringIntMap)
            {
                // Has changed?
                var changed = p.UnpackByte(1) != 0;
                if (!changed)
                {
                    // Use the old data.
                    ts2.CopyTimerBurningEffect(ts1);
                    return;
                }

                _addIds.Clear();
                _delIndices.Clear();
                _updIndices.Clear();

                var delCount = 0;
                var addCount = 0;
                if (p.UnpackByte(1) != 0)
                {
                    // Has deletions and additions.
                    delCount = (int)p.UnpackUInt32(_entityBits);
                    addCount = (int)p.UnpackUInt32(_entityBits);
                }
                // Update count is always packed.
                var updCount = (int)p.UnpackUInt32(_entityBits);

                var cds = ts1.TimerBurningEffect.Count + addCount - delCount;
                if (cds == 0)
                {
                    ts2.TimerBurningEffect.Clear();
                    return;
                }
                for (var i = 0; i < delCount; ++i)
                {
                    // Add deleted index.
                    var delIndex = (int)p.UnpackUInt32(_entityBits);
                    _delIndices.Add(delIndex);
                }
                for (var i = 0; i < addCount; ++i)
                {
                    // Add new entity-id.
                    var addIndex = (int)p.UnpackUInt32(_entityBits);
                    var addId = ts2._entityIds[addIndex];
                    _addIds.Add(addId);
                }
                for (var i = 0; i < updCount; ++i)
                {
                    // The indices in the new set (ts2), since the old set is copied there first, and then updated.
                    var updIndex = (int)p.UnpackUInt32(_entityBits);
                    _updIndices.Add(updIndex);
                }

                // Prepare new data.
                ts2.TimerBurningEffect.DestructiveResize(cds);
                var cii = 0;
                var dii = 0;
                var uii = 0;
                var ci = 0; // Also includes deleted entities, while TimerBurningEffect.Count does not.
                var assigned = 0; // Keeps track of number assigned to ts2.TimerBurningEffect. Should always increment by one, and not skip any values.
                TimerBurningEffect timerBurningEffect;
                foreach (var kv in ts1.TimerBurningEffect)
                {
                    while (cii < addCount && _addIds[cii] < kv.Key)
                    {
                        timerBurningEffect = ts2.TimerBurningEffect.SetAtIndex(assigned++, _addIds[cii++]);
                        UnpackTimerBurningEffect(ts2, timerBurningEffect, p, stringIntMap);
                    }

                    if (dii < delCount && _delIndices[dii] == ci)
                    {
                        // Skip upcoming deleted index.
                        ++dii;
                    }
                    else if (uii < updCount && _updIndices[uii] == ci)
                    {
                        // Update index.
                        timerBurningEffect = ts2.TimerBurningEffect.SetAtIndex(assigned++, kv.Key);
                        UnpackTimerBurningEffect(ts2, timerBurningEffect, p, stringIntMap);
                        ++uii;
                    }
                    else
                    {
                        // Not deleted or updated.
                        timerBurningEffect = ts2.TimerBurningEffect.SetAtIndex(assigned++, kv.Key);
                        ts2.CopyTimerBurningEffect(timerBurningEffect, kv.Value);
                    }

                    ++ci;
                }

                // Add left over.
                while (cii < addCount)
                {
                    timerBurningEffect = ts2.TimerBurningEffect.SetAtIndex(assigned++, _addIds[cii++]);
                    UnpackTimerBurningEffect(ts2, timerBurningEffect, p, stringIntMap);
                }
            }
            
            private void UnpackDiffTimerSlowingEffect(TableSet ts1, TableSet ts2, BitUnpacker p, Aftermath.Common.Packer.StringIntMap stringIntMap)
            {
                // Has changed?
                var changed = p.UnpackByte(1) != 0;
                if (!changed)
                {
                    // Use the old data.
                    ts2.CopyTimerSlowingEffect(ts1);
                    return;
                }

                _addIds.Clear();
                _delIndices.Clear();
                _updIndices.Clear();

                var delCount = 0;
                var addCount = 0;
                if (p.UnpackByte(1) != 0)
                {
                    // Has deletions and additions.
                    delCount = (int)p.UnpackUInt32(_entityBits);
                    addCount = (int)p.UnpackUInt32(_entityBits);
                }
                // Update count is always packed.
                var updCount = (int)p.UnpackUInt32(_entityBits);

                var cds = ts1.TimerSlowingEffect.Count + addCount - delCount;
                if (cds == 0)
                {
                    ts2.TimerSlowingEffect.Clear();
                    return;
                }
                for (var i = 0; i < delCount; ++i)
                {
                    // Add deleted index.
                    var delIndex = (int)p.UnpackUInt32(_entityBits);
                    _delIndices.Add(delIndex);
                }
                for (var i = 0; i < addCount; ++i)
                {
                    // Add new entity-id.
                    var addIndex = (int)p.UnpackUInt32(_entityBits);
                    var addId = ts2._entityIds[addIndex];
                    _addIds.Add(addId);
                }
                for (var i = 0; i < updCount; ++i)
                {
                    // The indices in the new set (ts2), since the old set is copied there first, and then updated.
                    var updIndex = (int)p.UnpackUInt32(_entityBits);
                    _updIndices.Add(updIndex);
                }

                // Prepare new data.
                ts2.TimerSlowingEffect.DestructiveResize(cds);
                var cii = 0;
                var dii = 0;
                var uii = 0;
                var ci = 0; // Also includes deleted entities, while TimerSlowingEffect.Count does not.
                var assigned = 0; // Keeps track of number assigned to ts2.TimerSlowingEffect. Should always increment by one, and not skip any values.
                TimerSlowingEffect timerSlowingEffect;
                foreach (var kv in ts1.TimerSlowingEffect)
                {
                    while (cii < addCount && _addIds[cii] < kv.Key)
                    {
                        timerSlowingEffect = ts2.TimerSlowingEffect.SetAtIndex(assigned++, _addIds[cii++]);
                        UnpackTimerSlowingEffect(ts2, timerSlowingEffect, p, stringIntMap);
                    }

                    if (dii < delCount && _delIndices[dii] == ci)
                    {
                        // Skip upcoming deleted index.
                        ++dii;
                    }
                    else if (uii < updCount && _updIndices[uii] == ci)
                    {
                        // Update index.
                        timerSlowingEffect = ts2.TimerSlowingEffect.SetAtIndex(assigned++, kv.Key);
                        UnpackTimerSlowingEffect(ts2, timerSlowingEffect, p, stringIntMap);
                        ++uii;
                    }
                    else
                    {
                        // Not deleted or updated.
                        timerSlowingEffect = ts2.TimerSlowingEffect.SetAtIndex(assigned++, kv.Key);
                        ts2.CopyTimerSlowingEffect(timerSlowingEffect, kv.Value);
                    }

                    ++ci;
                }

                // Add left over.
                while (cii < addCount)
                {
                    timerSlowingEffect = ts2.TimerSlowingEffect.SetAtIndex(assigned++, _addIds[cii++]);
                    UnpackTimerSlowingEffect(ts2, timerSlowingEffect, p, stringIntMap);
                }
            }
            
            private void UnpackDiffTransform(TableSet ts1, TableSet ts2, BitUnpacker p, Aftermath.Common.Packer.StringIntMap stringIntMap)
            {
                // Has changed?
                var changed = p.UnpackByte(1) != 0;
                if (!changed)
                {
                    // Use the old data.
                    ts2.CopyTransform(ts1);
                    return;
                }

                _addIds.Clear();
                _delIndices.Clear();
                _updIndices.Clear();

                var delCount = 0;
                var addCount = 0;
                if (p.UnpackByte(1) != 0)
                {
                    // Has deletions and additions.
                    delCount = (int)p.UnpackUInt32(_entityBits);
                    addCount = (int)p.UnpackUInt32(_entityBits);
                }
                // Update count is always packed.
                var updCount = (int)p.UnpackUInt32(_entityBits);

                var cds = ts1.Transform.Count + addCount - delCount;
                if (cds == 0)
                {
                    ts2.Transform.Clear();
                    return;
                }
                for (var i = 0; i < delCount; ++i)
                {
                    // Add deleted index.
                    var delIndex = (int)p.UnpackUInt32(_entityBits);
                    _delIndices.Add(delIndex);
                }
                for (var i = 0; i < addCount; ++i)
                {
                    // Add new entity-id.
                    var addIndex = (int)p.UnpackUInt32(_entityBits);
                    var addId = ts2._entityIds[addIndex];
                    _addIds.Add(addId);
                }
                for (var i = 0; i < updCount; ++i)
                {
                    // The indices in the new set (ts2), since the old set is copied there first, and then updated.
                    var updIndex = (int)p.UnpackUInt32(_entityBits);
                    _updIndices.Add(updIndex);
                }

                // Prepare new data.
                ts2.Transform.DestructiveResize(cds);
                var cii = 0;
                var dii = 0;
                var uii = 0;
                var ci = 0; // Also includes deleted entities, while Transform.Count does not.
                var assigned = 0; // Keeps track of number assigned to ts2.Transform. Should always increment by one, and not skip any values.
                Transform transform;
                foreach (var kv in ts1.Transform)
                {
                    while (cii < addCount && _addIds[cii] < kv.Key)
                    {
                        transform = ts2.Transform.SetAtIndex(assigned++, _addIds[cii++]);
                        UnpackTransform(ts2, transform, p, stringIntMap);
                    }

                    if (dii < delCount && _delIndices[dii] == ci)
                    {
                        // Skip upcoming deleted index.
                        ++dii;
                    }
                    else if (uii < updCount && _updIndices[uii] == ci)
                    {
                        // Update index.
                        transform = ts2.Transform.SetAtIndex(assigned++, kv.Key);
                        UnpackTransform(ts2, transform, p, stringIntMap);
                        ++uii;
                    }
                    else
                    {
                        // Not deleted or updated.
                        transform = ts2.Transform.SetAtIndex(assigned++, kv.Key);
                        ts2.CopyTransform(transform, kv.Value);
                    }

                    ++ci;
                }

                // Add left over.
                while (cii < addCount)
                {
                    transform = ts2.Transform.SetAtIndex(assigned++, _addIds[cii++]);
                    UnpackTransform(ts2, transform, p, stringIntMap);
                }
            }
            
            private void UnpackDiffTransformExact(TableSet ts1, TableSet ts2, BitUnpacker p, Aftermath.Common.Packer.StringIntMap stringIntMap)
            {
                // Has changed?
                var changed = p.UnpackByte(1) != 0;
                if (!changed)
                {
                    // Use the old data.
                    ts2.CopyTransformExact(ts1);
                    return;
                }

                _addIds.Clear();
                _delIndices.Clear();
                _updIndices.Clear();

                var delCount = 0;
                var addCount = 0;
                if (p.UnpackByte(1) != 0)
                {
                    // Has deletions and additions.
                    delCount = (int)p.UnpackUInt32(_entityBits);
                    addCount = (int)p.UnpackUInt32(_entityBits);
                }
                // Update count is always packed.
                var updCount = (int)p.UnpackUInt32(_entityBits);

                var cds = ts1.TransformExact.Count + addCount - delCount;
                if (cds == 0)
                {
                    ts2.TransformExact.Clear();
                    return;
                }
                for (var i = 0; i < delCount; ++i)
                {
                    // Add deleted index.
                    var delIndex = (int)p.UnpackUInt32(_entityBits);
                    _delIndices.Add(delIndex);
                }
                for (var i = 0; i < addCount; ++i)
                {
                    // Add new entity-id.
                    var addIndex = (int)p.UnpackUInt32(_entityBits);
                    var addId = ts2._entityIds[addIndex];
                    _addIds.Add(addId);
                }
                for (var i = 0; i < updCount; ++i)
                {
                    // The indices in the new set (ts2), since the old set is copied there first, and then updated.
                    var updIndex = (int)p.UnpackUInt32(_entityBits);
                    _updIndices.Add(updIndex);
                }

                // Prepare new data.
                ts2.TransformExact.DestructiveResize(cds);
                var cii = 0;
                var dii = 0;
                var uii = 0;
                var ci = 0; // Also includes deleted entities, while TransformExact.Count does not.
                var assigned = 0; // Keeps track of number assigned to ts2.TransformExact. Should always increment by one, and not skip any values.
                TransformExact transformExact;
                foreach (var kv in ts1.TransformExact)
                {
                    while (cii < addCount && _addIds[cii] < kv.Key)
                    {
                        transformExact = ts2.TransformExact.SetAtIndex(assigned++, _addIds[cii++]);
                        UnpackTransformExact(ts2, transformExact, p, stringIntMap);
                    }

                    if (dii < delCount && _delIndices[dii] == ci)
                    {
                        // Skip upcoming deleted index.
                        ++dii;
                    }
                    else if (uii < updCount && _updIndices[uii] == ci)
                    {
                        // Update index.
                        transformExact = ts2.TransformExact.SetAtIndex(assigned++, kv.Key);
                        UnpackTransformExact(ts2, transformExact, p, stringIntMap);
                        ++uii;
                    }
                    else
                    {
                        // Not deleted or updated.
                        transformExact = ts2.TransformExact.SetAtIndex(assigned++, kv.Key);
                        ts2.CopyTransformExact(transformExact, kv.Value);
                    }

                    ++ci;
                }

                // Add left over.
                while (cii < addCount)
                {
                    transformExact = ts2.TransformExact.SetAtIndex(assigned++, _addIds[cii++]);
                    UnpackTransformExact(ts2, transformExact, p, stringIntMap);
                }
            }
            
            private void UnpackDiffWeapon(TableSet ts1, TableSet ts2, BitUnpacker p, Aftermath.Common.Packer.StringIntMap stringIntMap)
            {
                // Has changed?
                var changed = p.UnpackByte(1) != 0;
                if (!changed)
                {
                    // Use the old data.
                    ts2.CopyWeapon(ts1);
                    return;
                }

                _addIds.Clear();
                _delIndices.Clear();
                _updIndices.Clear();

                var delCount = 0;
                var addCount = 0;
                if (p.UnpackByte(1) != 0)
                {
                    // Has deletions and additions.
                    delCount = (int)p.UnpackUInt32(_entityBits);
                    addCount = (int)p.UnpackUInt32(_entityBits);
                }
                // Update count is always packed.
                var updCount = (int)p.UnpackUInt32(_entityBits);

                var cds = ts1.Weapon.Count + addCount - delCount;
                if (cds == 0)
                {
                    ts2.Weapon.Clear();
                    return;
                }
                for (var i = 0; i < delCount; ++i)
                {
                    // Add deleted index.
                    var delIndex = (int)p.UnpackUInt32(_entityBits);
                    _delIndices.Add(delIndex);
                }
                for (var i = 0; i < addCount; ++i)
                {
                    // Add new entity-id.
                    var addIndex = (int)p.UnpackUInt32(_entityBits);
                    var addId = ts2._entityIds[addIndex];
                    _addIds.Add(addId);
                }
                for (var i = 0; i < updCount; ++i)
                {
                    // The indices in the new set (ts2), since the old set is copied there first, and then updated.
                    var updIndex = (int)p.UnpackUInt32(_entityBits);
                    _updIndices.Add(updIndex);
                }

                // Prepare new data.
                ts2.Weapon.DestructiveResize(cds);
                var cii = 0;
                var dii = 0;
                var uii = 0;
                var ci = 0; // Also includes deleted entities, while Weapon.Count does not.
                var assigned = 0; // Keeps track of number assigned to ts2.Weapon. Should always increment by one, and not skip any values.
                Weapon weapon;
                foreach (var kv in ts1.Weapon)
                {
                    while (cii < addCount && _addIds[cii] < kv.Key)
                    {
                        weapon = ts2.Weapon.SetAtIndex(assigned++, _addIds[cii++]);
                        UnpackWeapon(ts2, weapon, p, stringIntMap);
                    }

                    if (dii < delCount && _delIndices[dii] == ci)
                    {
                        // Skip upcoming deleted index.
                        ++dii;
                    }
                    else if (uii < updCount && _updIndices[uii] == ci)
                    {
                        // Update index.
                        weapon = ts2.Weapon.SetAtIndex(assigned++, kv.Key);
                        UnpackWeapon(ts2, weapon, p, stringIntMap);
                        ++uii;
                    }
                    else
                    {
                        // Not deleted or updated.
                        weapon = ts2.Weapon.SetAtIndex(assigned++, kv.Key);
                        ts2.CopyWeapon(weapon, kv.Value);
                    }

                    ++ci;
                }

                // Add left over.
                while (cii < addCount)
                {
                    weapon = ts2.Weapon.SetAtIndex(assigned++, _addIds[cii++]);
                    UnpackWeapon(ts2, weapon, p, stringIntMap);
                }
            }
            
            private void UnpackDiffWeaponAmmo(TableSet ts1, TableSet ts2, BitUnpacker p, Aftermath.Common.Packer.StringIntMap stringIntMap)
            {
                // Has changed?
                var changed = p.UnpackByte(1) != 0;
                if (!changed)
                {
                    // Use the old data.
                    ts2.CopyWeaponAmmo(ts1);
                    return;
                }

                _addIds.Clear();
                _delIndices.Clear();
                _updIndices.Clear();

                var delCount = 0;
                var addCount = 0;
                if (p.UnpackByte(1) != 0)
                {
                    // Has deletions and additions.
                    delCount = (int)p.UnpackUInt32(_entityBits);
                    addCount = (int)p.UnpackUInt32(_entityBits);
                }
                // Update count is always packed.
                var updCount = (int)p.UnpackUInt32(_entityBits);

                var cds = ts1.WeaponAmmo.Count + addCount - delCount;
                if (cds == 0)
                {
                    ts2.WeaponAmmo.Clear();
                    return;
                }
                for (var i = 0; i < delCount; ++i)
                {
                    // Add deleted index.
                    var delIndex = (int)p.UnpackUInt32(_entityBits);
                    _delIndices.Add(delIndex);
                }
                for (var i = 0; i < addCount; ++i)
                {
                    // Add new entity-id.
                    var addIndex = (int)p.UnpackUInt32(_entityBits);
                    var addId = ts2._entityIds[addIndex];
                    _addIds.Add(addId);
                }
                for (var i = 0; i < updCount; ++i)
                {
                    // The indices in the new set (ts2), since the old set is copied there first, and then updated.
                    var updIndex = (int)p.UnpackUInt32(_entityBits);
                    _updIndices.Add(updIndex);
                }

                // Prepare new data.
                ts2.WeaponAmmo.DestructiveResize(cds);
                var cii = 0;
                var dii = 0;
                var uii = 0;
                var ci = 0; // Also includes deleted entities, while WeaponAmmo.Count does not.
                var assigned = 0; // Keeps track of number assigned to ts2.WeaponAmmo. Should always increment by one, and not skip any values.
                WeaponAmmo weaponAmmo;
                foreach (var kv in ts1.WeaponAmmo)
                {
                    while (cii < addCount && _addIds[cii] < kv.Key)
                    {
                        weaponAmmo = ts2.WeaponAmmo.SetAtIndex(assigned++, _addIds[cii++]);
                        UnpackWeaponAmmo(ts2, weaponAmmo, p, stringIntMap);
                    }

                    if (dii < delCount && _delIndices[dii] == ci)
                    {
                        // Skip upcoming deleted index.
                        ++dii;
                    }
                    else if (uii < updCount && _updIndices[uii] == ci)
                    {
                        // Update index.
                        weaponAmmo = ts2.WeaponAmmo.SetAtIndex(assigned++, kv.Key);
                        UnpackWeaponAmmo(ts2, weaponAmmo, p, stringIntMap);
                        ++uii;
                    }
                    else
                    {
                        // Not deleted or updated.
                        weaponAmmo = ts2.WeaponAmmo.SetAtIndex(assigned++, kv.Key);
                        ts2.CopyWeaponAmmo(weaponAmmo, kv.Value);
                    }

                    ++ci;
                }

                // Add left over.
                while (cii < addCount)
                {
                    weaponAmmo = ts2.WeaponAmmo.SetAtIndex(assigned++, _addIds[cii++]);
                    UnpackWeaponAmmo(ts2, weaponAmmo, p, stringIntMap);
                }
            }
            
            private void UnpackDiffWeaponDamageChanging(TableSet ts1, TableSet ts2, BitUnpacker p, Aftermath.Common.Packer.StringIntMap stringIntMap)
            {
                // Has changed?
                var changed = p.UnpackByte(1) != 0;
                if (!changed)
                {
                    // Use the old data.
                    ts2.CopyWeaponDamageChanging(ts1);
                    return;
                }

                _addIds.Clear();
                _delIndices.Clear();
                _updIndices.Clear();

                var delCount = 0;
                var addCount = 0;
                if (p.UnpackByte(1) != 0)
                {
                    // Has deletions and additions.
                    delCount = (int)p.UnpackUInt32(_entityBits);
                    addCount = (int)p.UnpackUInt32(_entityBits);
                }
                // Update count is always packed.
                var updCount = (int)p.UnpackUInt32(_entityBits);

                var cds = ts1.WeaponDamageChanging.Count + addCount - delCount;
                if (cds == 0)
                {
                    ts2.WeaponDamageChanging.Clear();
                    return;
                }
                for (var i = 0; i < delCount; ++i)
                {
                    // Add deleted index.
                    var delIndex = (int)p.UnpackUInt32(_entityBits);
                    _delIndices.Add(delIndex);
                }
                for (var i = 0; i < addCount; ++i)
                {
                    // Add new entity-id.
                    var addIndex = (int)p.UnpackUInt32(_entityBits);
                    var addId = ts2._entityIds[addIndex];
                    _addIds.Add(addId);
                }
                for (var i = 0; i < updCount; ++i)
                {
                    // The indices in the new set (ts2), since the old set is copied there first, and then updated.
                    var updIndex = (int)p.UnpackUInt32(_entityBits);
                    _updIndices.Add(updIndex);
                }

                // Prepare new data.
                ts2.WeaponDamageChanging.DestructiveResize(cds);
                var cii = 0;
                var dii = 0;
                var uii = 0;
                var ci = 0; // Also includes deleted entities, while WeaponDamageChanging.Count does not.
                var assigned = 0; // Keeps track of number assigned to ts2.WeaponDamageChanging. Should always increment by one, and not skip any values.
                WeaponDamageChanging weaponDamageChanging;
                foreach (var kv in ts1.WeaponDamageChanging)
                {
                    while (cii < addCount && _addIds[cii] < kv.Key)
                    {
                        weaponDamageChanging = ts2.WeaponDamageChanging.SetAtIndex(assigned++, _addIds[cii++]);
                        UnpackWeaponDamageChanging(ts2, weaponDamageChanging, p, stringIntMap);
                    }

                    if (dii < delCount && _delIndices[dii] == ci)
                    {
                        // Skip upcoming deleted index.
                        ++dii;
                    }
                    else if (uii < updCount && _updIndices[uii] == ci)
                    {
                        // Update index.
                        weaponDamageChanging = ts2.WeaponDamageChanging.SetAtIndex(assigned++, kv.Key);
                        UnpackWeaponDamageChanging(ts2, weaponDamageChanging, p, stringIntMap);
                        ++uii;
                    }
                    else
                    {
                        // Not deleted or updated.
                        weaponDamageChanging = ts2.WeaponDamageChanging.SetAtIndex(assigned++, kv.Key);
                        ts2.CopyWeaponDamageChanging(weaponDamageChanging, kv.Value);
                    }

                    ++ci;
                }

                // Add left over.
                while (cii < addCount)
                {
                    weaponDamageChanging = ts2.WeaponDamageChanging.SetAtIndex(assigned++, _addIds[cii++]);
                    UnpackWeaponDamageChanging(ts2, weaponDamageChanging, p, stringIntMap);
                }
            }
            
            private void UnpackDiffWeaponDamageCharge(TableSet ts1, TableSet ts2, BitUnpacker p, Aftermath.Common.Packer.StringIntMap stringIntMap)
            {
                // Has changed?
                var changed = p.UnpackByte(1) != 0;
                if (!changed)
                {
                    // Use the old data.
                    ts2.CopyWeaponDamageCharge(ts1);
                    return;
                }

                _addIds.Clear();
                _delIndices.Clear();
                _updIndices.Clear();

                var delCount = 0;
                var addCount = 0;
                if (p.UnpackByte(1) != 0)
                {
                    // Has deletions and additions.
                    delCount = (int)p.UnpackUInt32(_entityBits);
                    addCount = (int)p.UnpackUInt32(_entityBits);
                }
                // Update count is always packed.
                var updCount = (int)p.UnpackUInt32(_entityBits);

                var cds = ts1.WeaponDamageCharge.Count + addCount - delCount;
                if (cds == 0)
                {
                    ts2.WeaponDamageCharge.Clear();
                    return;
                }
                for (var i = 0; i < delCount; ++i)
                {
                    // Add deleted index.
                    var delIndex = (int)p.UnpackUInt32(_entityBits);
                    _delIndices.Add(delIndex);
                }
                for (var i = 0; i < addCount; ++i)
                {
                    // Add new entity-id.
                    var addIndex = (int)p.UnpackUInt32(_entityBits);
                    var addId = ts2._entityIds[addIndex];
                    _addIds.Add(addId);
                }
                for (var i = 0; i < updCount; ++i)
                {
                    // The indices in the new set (ts2), since the old set is copied there first, and then updated.
                    var updIndex = (int)p.UnpackUInt32(_entityBits);
                    _updIndices.Add(updIndex);
                }

                // Prepare new data.
                ts2.WeaponDamageCharge.DestructiveResize(cds);
                var cii = 0;
                var dii = 0;
                var uii = 0;
                var ci = 0; // Also includes deleted entities, while WeaponDamageCharge.Count does not.
                var assigned = 0; // Keeps track of number assigned to ts2.WeaponDamageCharge. Should always increment by one, and not skip any values.
                WeaponDamageCharge weaponDamageCharge;
                foreach (var kv in ts1.WeaponDamageCharge)
                {
                    while (cii < addCount && _addIds[cii] < kv.Key)
                    {
                        weaponDamageCharge = ts2.WeaponDamageCharge.SetAtIndex(assigned++, _addIds[cii++]);
                    }

                    if (dii < delCount && _delIndices[dii] == ci)
                    {
                        // Skip upcoming deleted index.
                        ++dii;
                    }
                    else if (uii < updCount && _updIndices[uii] == ci)
                    {
                        // Update index.
                        weaponDamageCharge = ts2.WeaponDamageCharge.SetAtIndex(assigned++, kv.Key);
                        ++uii;
                    }
                    else
                    {
                        // Not deleted or updated.
                        weaponDamageCharge = ts2.WeaponDamageCharge.SetAtIndex(assigned++, kv.Key);
                        ts2.CopyWeaponDamageCharge(weaponDamageCharge, kv.Value);
                    }

                    ++ci;
                }

                // Add left over.
                while (cii < addCount)
                {
                    weaponDamageCharge = ts2.WeaponDamageCharge.SetAtIndex(assigned++, _addIds[cii++]);
                }
            }
            
            private void UnpackDiffWeaponHolstered(TableSet ts1, TableSet ts2, BitUnpacker p, Aftermath.Common.Packer.StringIntMap stringIntMap)
            {
                // Has changed?
                var changed = p.UnpackByte(1) != 0;
                if (!changed)
                {
                    // Use the old data.
                    ts2.CopyWeaponHolstered(ts1);
                    return;
                }

                _addIds.Clear();
                _delIndices.Clear();
                _updIndices.Clear();

                var delCount = 0;
                var addCount = 0;
                if (p.UnpackByte(1) != 0)
                {
                    // Has deletions and additions.
                    delCount = (int)p.UnpackUInt32(_entityBits);
                    addCount = (int)p.UnpackUInt32(_entityBits);
                }
                // Update count is always packed.
                var updCount = (int)p.UnpackUInt32(_entityBits);

                var cds = ts1.WeaponHolstered.Count + addCount - delCount;
                if (cds == 0)
                {
                    ts2.WeaponHolstered.Clear();
                    return;
                }
                for (var i = 0; i < delCount; ++i)
                {
                    // Add deleted index.
                    var delIndex = (int)p.UnpackUInt32(_entityBits);
                    _delIndices.Add(delIndex);
                }
                for (var i = 0; i < addCount; ++i)
                {
                    // Add new entity-id.
                    var addIndex = (int)p.UnpackUInt32(_entityBits);
                    var addId = ts2._entityIds[addIndex];
                    _addIds.Add(addId);
                }
                for (var i = 0; i < updCount; ++i)
                {
                    // The indices in the new set (ts2), since the old set is copied there first, and then updated.
                    var updIndex = (int)p.UnpackUInt32(_entityBits);
                    _updIndices.Add(updIndex);
                }

                // Prepare new data.
                ts2.WeaponHolstered.DestructiveResize(cds);
                var cii = 0;
                var dii = 0;
                var uii = 0;
                var ci = 0; // Also includes deleted entities, while WeaponHolstered.Count does not.
                var assigned = 0; // Keeps track of number assigned to ts2.WeaponHolstered. Should always increment by one, and not skip any values.
                WeaponHolstered weaponHolstered;
                foreach (var kv in ts1.WeaponHolstered)
                {
                    while (cii < addCount && _addIds[cii] < kv.Key)
                    {
                        weaponHolstered = ts2.WeaponHolstered.SetAtIndex(assigned++, _addIds[cii++]);
                    }

                    if (dii < delCount && _delIndices[dii] == ci)
                    {
                        // Skip upcoming deleted index.
                        ++dii;
                    }
                    else if (uii < updCount && _updIndices[uii] == ci)
                    {
                        // Update index.
                        weaponHolstered = ts2.WeaponHolstered.SetAtIndex(assigned++, kv.Key);
                        ++uii;
                    }
                    else
                    {
                        // Not deleted or updated.
                        weaponHolstered = ts2.WeaponHolstered.SetAtIndex(assigned++, kv.Key);
                        ts2.CopyWeaponHolstered(weaponHolstered, kv.Value);
                    }

                    ++ci;
                }

                // Add left over.
                while (cii < addCount)
                {
                    weaponHolstered = ts2.WeaponHolstered.SetAtIndex(assigned++, _addIds[cii++]);
                }
            }
            
            private void UnpackDiffWeaponHolstering(TableSet ts1, TableSet ts2, BitUnpacker p, Aftermath.Common.Packer.StringIntMap stringIntMap)
            {
                // Has changed?
                var changed = p.UnpackByte(1) != 0;
                if (!changed)
                {
                    // Use the old data.
                    ts2.CopyWeaponHolstering(ts1);
                    return;
                }

                _addIds.Clear();
                _delIndices.Clear();
                _updIndices.Clear();

                var delCount = 0;
                var addCount = 0;
                if (p.UnpackByte(1) != 0)
                {
                    // Has deletions and additions.
                    delCount = (int)p.UnpackUInt32(_entityBits);
                    addCount = (int)p.UnpackUInt32(_entityBits);
                }
                // Update count is always packed.
                var updCount = (int)p.UnpackUInt32(_entityBits);

                var cds = ts1.WeaponHolstering.Count + addCount - delCount;
                if (cds == 0)
                {
                    ts2.WeaponHolstering.Clear();
                    return;
                }
                for (var i = 0; i < delCount; ++i)
                {
                    // Add deleted index.
                    var delIndex = (int)p.UnpackUInt32(_entityBits);
                    _delIndices.Add(delIndex);
                }
                for (var i = 0; i < addCount; ++i)
                {
                    // Add new entity-id.
                    var addIndex = (int)p.UnpackUInt32(_entityBits);
                    var addId = ts2._entityIds[addIndex];
                    _addIds.Add(addId);
                }
                for (var i = 0; i < updCount; ++i)
                {
                    // The indices in the new set (ts2), since the old set is copied there first, and then updated.
                    var updIndex = (int)p.UnpackUInt32(_entityBits);
                    _updIndices.Add(updIndex);
                }

                // Prepare new data.
                ts2.WeaponHolstering.DestructiveResize(cds);
                var cii = 0;
                var dii = 0;
                var uii = 0;
                var ci = 0; // Also includes deleted entities, while WeaponHolstering.Count does not.
                var assigned = 0; // Keeps track of number assigned to ts2.WeaponHolstering. Should always increment by one, and not skip any values.
                WeaponHolstering weaponHolstering;
                foreach (var kv in ts1.WeaponHolstering)
                {
                    while (cii < addCount && _addIds[cii] < kv.Key)
                    {
                        weaponHolstering = ts2.WeaponHolstering.SetAtIndex(assigned++, _addIds[cii++]);
                        UnpackWeaponHolstering(ts2, weaponHolstering, p, stringIntMap);
                    }

                    if (dii < delCount && _delIndices[dii] == ci)
                    {
                        // Skip upcoming deleted index.
                        ++dii;
                    }
                    else if (uii < updCount && _updIndices[uii] == ci)
                    {
                        // Update index.
                        weaponHolstering = ts2.WeaponHolstering.SetAtIndex(assigned++, kv.Key);
                        UnpackWeaponHolstering(ts2, weaponHolstering, p, stringIntMap);
                        ++uii;
                    }
                    else
                    {
                        // Not deleted or updated.
                        weaponHolstering = ts2.WeaponHolstering.SetAtIndex(assigned++, kv.Key);
                        ts2.CopyWeaponHolstering(weaponHolstering, kv.Value);
                    }

                    ++ci;
                }

                // Add left over.
                while (cii < addCount)
                {
                    weaponHolstering = ts2.WeaponHolstering.SetAtIndex(assigned++, _addIds[cii++]);
                    UnpackWeaponHolstering(ts2, weaponHolstering, p, stringIntMap);
                }
            }
            
            private void UnpackDiffWeaponLowered(TableSet ts1, TableSet ts2, BitUnpacker p, Aftermath.Common.Packer.StringIntMap stringIntMap)
            {
                // Has changed?
                var changed = p.UnpackByte(1) != 0;
                if (!changed)
                {
                    // Use the old data.
                    ts2.CopyWeaponLowered(ts1);
                    return;
                }

                _addIds.Clear();
                _delIndices.Clear();
                _updIndices.Clear();

                var delCount = 0;
                var addCount = 0;
                if (p.UnpackByte(1) != 0)
                {
                    // Has deletions and additions.
                    delCount = (int)p.UnpackUInt32(_entityBits);
                    addCount = (int)p.UnpackUInt32(_entityBits);
                }
                // Update count is always packed.
                var updCount = (int)p.UnpackUInt32(_entityBits);

                var cds = ts1.WeaponLowered.Count + addCount - delCount;
                if (cds == 0)
                {
                    ts2.WeaponLowered.Clear();
                    return;
                }
                for (var i = 0; i < delCount; ++i)
                {
                    // Add deleted index.
                    var delIndex = (int)p.UnpackUInt32(_entityBits);
                    _delIndices.Add(delIndex);
                }
                for (var i = 0; i < addCount; ++i)
                {
                    // Add new entity-id.
                    var addIndex = (int)p.UnpackUInt32(_entityBits);
                    var addId = ts2._entityIds[addIndex];
                    _addIds.Add(addId);
                }
                for (var i = 0; i < updCount; ++i)
                {
                    // The indices in the new set (ts2), since the old set is copied there first, and then updated.
                    var updIndex = (int)p.UnpackUInt32(_entityBits);
                    _updIndices.Add(updIndex);
                }

                // Prepare new data.
                ts2.WeaponLowered.DestructiveResize(cds);
                var cii = 0;
                var dii = 0;
                var uii = 0;
                var ci = 0; // Also includes deleted entities, while WeaponLowered.Count does not.
                var assigned = 0; // Keeps track of number assigned to ts2.WeaponLowered. Should always increment by one, and not skip any values.
                WeaponLowered weaponLowered;
                foreach (var kv in ts1.WeaponLowered)
                {
                    while (cii < addCount && _addIds[cii] < kv.Key)
                    {
                        weaponLowered = ts2.WeaponLowered.SetAtIndex(assigned++, _addIds[cii++]);
                    }

                    if (dii < delCount && _delIndices[dii] == ci)
                    {
                        // Skip upcoming deleted index.
                        ++dii;
                    }
                    else if (uii < updCount && _updIndices[uii] == ci)
                    {
                        // Update index.
                        weaponLowered = ts2.WeaponLowered.SetAtIndex(assigned++, kv.Key);
                        ++uii;
                    }
                    else
                    {
                        // Not deleted or updated.
                        weaponLowered = ts2.WeaponLowered.SetAtIndex(assigned++, kv.Key);
                        ts2.CopyWeaponLowered(weaponLowered, kv.Value);
                    }

                    ++ci;
                }

                // Add left over.
                while (cii < addCount)
                {
                    weaponLowered = ts2.WeaponLowered.SetAtIndex(assigned++, _addIds[cii++]);
                }
            }
            
            private void UnpackDiffWeaponLowering(TableSet ts1, TableSet ts2, BitUnpacker p, Aftermath.Common.Packer.StringIntMap stringIntMap)
            {
                // Has changed?
                var changed = p.UnpackByte(1) != 0;
                if (!changed)
                {
                    // Use the old data.
                    ts2.CopyWeaponLowering(ts1);
                    return;
                }

                _addIds.Clear();
                _delIndices.Clear();
                _updIndices.Clear();

                var delCount = 0;
                var addCount = 0;
                if (p.UnpackByte(1) != 0)
                {
                    // Has deletions and additions.
                    delCount = (int)p.UnpackUInt32(_entityBits);
                    addCount = (int)p.UnpackUInt32(_entityBits);
                }
                // Update count is always packed.
                var updCount = (int)p.UnpackUInt32(_entityBits);

                var cds = ts1.WeaponLowering.Count + addCount - delCount;
                if (cds == 0)
                {
                    ts2.WeaponLowering.Clear();
                    return;
                }
                for (var i = 0; i < delCount; ++i)
                {
                    // Add deleted index.
                    var delIndex = (int)p.UnpackUInt32(_entityBits);
                    _delIndices.Add(delIndex);
                }
                for (var i = 0; i < addCount; ++i)
                {
                    // Add new entity-id.
                    var addIndex = (int)p.UnpackUInt32(_entityBits);
                    var addId = ts2._entityIds[addIndex];
                    _addIds.Add(addId);
                }
                for (var i = 0; i < updCount; ++i)
                {
                    // The indices in the new set (ts2), since the old set is copied there first, and then updated.
                    var updIndex = (int)p.UnpackUInt32(_entityBits);
                    _updIndices.Add(updIndex);
                }

                // Prepare new data.
                ts2.WeaponLowering.DestructiveResize(cds);
                var cii = 0;
                var dii = 0;
                var uii = 0;
                var ci = 0; // Also includes deleted entities, while WeaponLowering.Count does not.
                var assigned = 0; // Keeps track of number assigned to ts2.WeaponLowering. Should always increment by one, and not skip any values.
                WeaponLowering weaponLowering;
                foreach (var kv in ts1.WeaponLowering)
                {
                    while (cii < addCount && _addIds[cii] < kv.Key)
                    {
                        weaponLowering = ts2.WeaponLowering.SetAtIndex(assigned++, _addIds[cii++]);
                        UnpackWeaponLowering(ts2, weaponLowering, p, stringIntMap);
                    }

                    if (dii < delCount && _delIndices[dii] == ci)
                    {
                        // Skip upcoming deleted index.
                        ++dii;
                    }
                    else if (uii < updCount && _updIndices[uii] == ci)
                    {
                        // Update index.
                        weaponLowering = ts2.WeaponLowering.SetAtIndex(assigned++, kv.Key);
                        UnpackWeaponLowering(ts2, weaponLowering, p, stringIntMap);
                        ++uii;
                    }
                    else
                    {
                        // Not deleted or updated.
                        weaponLowering = ts2.WeaponLowering.SetAtIndex(assigned++, kv.Key);
                        ts2.CopyWeaponLowering(weaponLowering, kv.Value);
                    }

                    ++ci;
                }

                // Add left over.
                while (cii < addCount)
                {
                    weaponLowering = ts2.WeaponLowering.SetAtIndex(assigned++, _addIds[cii++]);
                    UnpackWeaponLowering(ts2, weaponLowering, p, stringIntMap);
                }
            }
        }
    }
}
