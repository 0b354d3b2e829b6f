/*
 * Defines a series of entity components as sealed classes with public fields, all built on one
 * pattern. Reset puts fields back to their defaults. In every class, DifferForPack and the ==
 * operator look at the same subset of fields, and that subset is sometimes smaller than the full
 * field list or empty. Copy mirrors one entity's component from a source TableSet into a
 * destination TableSet: a missing source component deletes the destination one, and otherwise the
 * destination instance is reused or added and every field is overwritten. Field-less markers only
 * toggle presence, Entity-typed fields are looked up again by Id in the destination set, and
 * Equals delegates to ==.
 */
using System;
using System.Runtime.CompilerServices;
using Aftermath.Common.ECS;
using Aftermath.Common.Physics;
using Aftermath.Common.RuleBook;
namespace Aftermath.Common.WorldState {
    /// <summary>
    /// Component holding a single collision layer; packing, equality and Copy all work on that one
    /// field.
    /// </summary>
    public sealed class PhysicsDynamicBody : IComponent {
        public CollisionLayer CollisionLayer;

        public PhysicsDynamicBody() {
        }

        public void Reset() {
                        // Fully qualifies the enum because the field itself is also named
                        // CollisionLayer; the default after Reset is None.
                        CollisionLayer = global::Aftermath.Common.Physics.CollisionLayer.None;
        }

        /// <summary>
        /// True exactly when the layers differ. Both arguments are read without a null check, so
        /// callers must pass two non-null instances.
        /// </summary>
        public static bool DifferForPack(PhysicsDynamicBody c1, PhysicsDynamicBody c2) {
            if(c1.CollisionLayer != c2.CollisionLayer) {
                return true;
            }

            return false;
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }

        /// <summary>
        /// Goes through the overloaded == below, so two distinct instances with the same layer are
        /// Equal. A null or differently typed obj fails the is test and gives false before any
        /// cast.
        /// </summary>
        public override bool Equals(object obj) {
            return (obj is PhysicsDynamicBody) && ((PhysicsDynamicBody)obj) == this;
        }

        /// <summary>
        /// Makes entity id in the destination set match the source: if the source has no component,
        /// the destination's is deleted; otherwise the destination's is reused or created and then
        /// overwritten.
        /// </summary>
        public static void Copy(TableSet from, TableSet to, uint id) {
            var cFrom = from[id].PhysicsDynamicBody;

            // The early return after deleting means no destination component is ever added for an
            // entity whose source lacks one.
            if(cFrom == null) {
                to[id].DelPhysicsDynamicBody();
                return;
            }

            var cTo = to[id].PhysicsDynamicBody;

            // Adds only when missing, so an existing destination instance is updated in place
            // rather than replaced by a new one.
            if(cTo == null) {
                cTo = to[id].AddPhysicsDynamicBody();
            }

            cTo.CollisionLayer = cFrom.CollisionLayer;
        }

        /// <summary>
        /// Value equality over CollisionLayer. The (object) casts make the null tests plain
        /// reference comparisons, so they do not call back into this operator and recurse.
        /// </summary>
        public static bool operator ==(PhysicsDynamicBody a, PhysicsDynamicBody b) {
            // If both are null, or reference equals, return true.
            if((object)a == null && (object)b == null) {
                return true;
            }

            // Return false if one or the other is null, but not both
            if((object)a == null && (object)b != null) {
                return false;
            }

            if((object)a != null && (object)b == null) {
                return false;
            }

            // Reached only with both arguments non-null, once the three null cases above have
            // returned.
            if(a.CollisionLayer != b.CollisionLayer) {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Defined as the negation of ==, so the two operators can never disagree.
        /// </summary>
        public static bool operator !=(PhysicsDynamicBody a, PhysicsDynamicBody b) {
            return !(a == b);
        }
    }
    /// <summary>
    /// Field-less marker component: only its presence on an entity carries meaning. Packing never
    /// reports a difference, and any two non-null instances compare equal.
    /// </summary>
    public sealed class Pickuper : IComponent {
        public Pickuper() {
        }

        public void Reset() {
        }

        /// <summary>
        /// Always false because there are no fields to differ; a change in presence cannot show up
        /// here, since the method only receives two instances.
        /// </summary>
        public static bool DifferForPack(Pickuper c1, Pickuper c2) {
            return false;
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }

        public override bool Equals(object obj) {
            return (obj is Pickuper) && ((Pickuper)obj) == this;
        }

        /// <summary>
        /// Copy adds or removes the field-less component so the destination matches the source.
        /// </summary>
        public static void Copy(TableSet from, TableSet to, uint id) {
            var cFrom = from[id].Pickuper;

            // Example: the source has the marker and the destination does not, so it is added.
            // When both have it or both lack it, neither branch runs and the destination is left
            // untouched.
            if(to[id].Pickuper == null && cFrom != null) {
                to[id].AddPickuper();
            } else if(to[id].Pickuper != null && cFrom == null) {
                to[id].DelPickuper();
            }
        }

        /// <summary>
        /// With no fields to compare, the result depends only on nulls: both null or both non-null
        /// gives true, and a null on exactly one side gives false.
        /// </summary>
        public static bool operator ==(Pickuper a, Pickuper b) {
            // If both are null, or reference equals, return true.
            if((object)a == null && (object)b == null) {
                return true;
            }

            // Return false if one or the other is null, but not both
            if((object)a == null && (object)b != null) {
                return false;
            }

            if((object)a != null && (object)b == null) {
                return false;
            }

            return true;
        }

        public static bool operator !=(Pickuper a, Pickuper b) {
            return !(a == b);
        }
    }
    /// <summary>
    /// Component carrying two 64-bit state words, S0 and S1, that are always reset, packed,
    /// compared and copied as a pair.
    /// </summary>
    public sealed class Random : IComponent {
        public ulong S0;
        public ulong S1;

        public Random() {
        }

        public void Reset() {
                        S0 = 0;
            S1 = 0;
        }

        /// <summary>
        /// Checks S0 first and then S1, stopping at the first mismatch. Example: S0 equal with S1
        /// of 1 versus 2 returns true at the second test.
        /// </summary>
        public static bool DifferForPack(Random c1, Random c2) {
            if(c1.S0 != c2.S0) {
                return true;
            }

            if(c1.S1 != c2.S1) {
                return true;
            }

            return false;
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }

        public override bool Equals(object obj) {
            return (obj is Random) && ((Random)obj) == this;
        }

        /// <summary>
        /// Copies both words, so after the call the destination holds exactly the source's pair.
        /// </summary>
        public static void Copy(TableSet from, TableSet to, uint id) {
            var cFrom = from[id].Random;

            if(cFrom == null) {
                to[id].DelRandom();
                return;
            }

            var cTo = to[id].Random;

            if(cTo == null) {
                cTo = to[id].AddRandom();
            }

            // Both words are written together; copying only one would leave the destination with a
            // pair that matches neither instance.
            cTo.S0 = cFrom.S0;
            cTo.S1 = cFrom.S1;
        }

        /// <summary>
        /// Equal only when both state words match. Like DifferForPack it reads S0 before S1.
        /// </summary>
        public static bool operator ==(Random a, Random b) {
            // If both are null, or reference equals, return true.
            if((object)a == null && (object)b == null) {
                return true;
            }

            // Return false if one or the other is null, but not both
            if((object)a == null && (object)b != null) {
                return false;
            }

            if((object)a != null && (object)b == null) {
                return false;
            }

            if(a.S0 != b.S0) {
                return false;
            }

            if(a.S1 != b.S1) {
                return false;
            }

            return true;
        }

        public static bool operator !=(Random a, Random b) {
            return !(a == b);
        }
    }
    /// <summary>
    /// Field-less marker like Pickuper; only whether an entity has it matters, and it has nothing
    /// to reset or pack.
    /// </summary>
    public sealed class Regeneration : IComponent {
        public Regeneration() {
        }

        public void Reset() {
        }

        public static bool DifferForPack(Regeneration c1, Regeneration c2) {
            return false;
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }

        public override bool Equals(object obj) {
            return (obj is Regeneration) && ((Regeneration)obj) == this;
        }

        /// <summary>
        /// Copy adds or removes the field-less component so the destination matches the source.
        /// </summary>
        public static void Copy(TableSet from, TableSet to, uint id) {
            var cFrom = from[id].Regeneration;

            // The two branches exclude each other: add when only the source has it, delete when
            // only the destination has it, and nothing otherwise.
            if(to[id].Regeneration == null && cFrom != null) {
                to[id].AddRegeneration();
            } else if(to[id].Regeneration != null && cFrom == null) {
                to[id].DelRegeneration();
            }
        }

        /// <summary>
        /// Any two non-null Regeneration instances are equal, since no field exists to tell them
        /// apart.
        /// </summary>
        public static bool operator ==(Regeneration a, Regeneration b) {
            // If both are null, or reference equals, return true.
            if((object)a == null && (object)b == null) {
                return true;
            }

            // Return false if one or the other is null, but not both
            if((object)a == null && (object)b != null) {
                return false;
            }

            if((object)a != null && (object)b == null) {
                return false;
            }

            return true;
        }

        public static bool operator !=(Regeneration a, Regeneration b) {
            return !(a == b);
        }
    }
    /// <summary>
    /// Component with two int time values, RequestTime and Time; packing, equality and Copy all use
    /// both fields.
    /// </summary>
    public sealed class RequestAvatarSpawn : IComponent {
        public int RequestTime;
        public int Time;

        public RequestAvatarSpawn() {
        }

        public void Reset() {
                        RequestTime = 0;
            Time = 0;
        }

        /// <summary>
        /// Either field differing counts for packing. Example: equal RequestTime with Time 10
        /// versus 11 returns true at the second check.
        /// </summary>
        public static bool DifferForPack(RequestAvatarSpawn c1, RequestAvatarSpawn c2) {
            if(c1.RequestTime != c2.RequestTime) {
                return true;
            }

            if(c1.Time != c2.Time) {
                return true;
            }

            return false;
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }

        public override bool Equals(object obj) {
            return (obj is RequestAvatarSpawn) && ((RequestAvatarSpawn)obj) == this;
        }

        /// <summary>
        /// Deletes the destination component when the source has none; otherwise both time values
        /// are overwritten on a reused or newly added instance.
        /// </summary>
        public static void Copy(TableSet from, TableSet to, uint id) {
            var cFrom = from[id].RequestAvatarSpawn;

            if(cFrom == null) {
                to[id].DelRequestAvatarSpawn();
                return;
            }

            var cTo = to[id].RequestAvatarSpawn;

            if(cTo == null) {
                cTo = to[id].AddRequestAvatarSpawn();
            }

            cTo.RequestTime = cFrom.RequestTime;
            cTo.Time = cFrom.Time;
        }

        /// <summary>
        /// Equal only when RequestTime and Time both match, the same pair DifferForPack checks.
        /// </summary>
        public static bool operator ==(RequestAvatarSpawn a, RequestAvatarSpawn b) {
            // If both are null, or reference equals, return true.
            if((object)a == null && (object)b == null) {
                return true;
            }

            // Return false if one or the other is null, but not both
            if((object)a == null && (object)b != null) {
                return false;
            }

            if((object)a != null && (object)b == null) {
                return false;
            }

            if(a.RequestTime != b.RequestTime) {
                return false;
            }

            if(a.Time != b.Time) {
                return false;
            }

            return true;
        }

        public static bool operator !=(RequestAvatarSpawn a, RequestAvatarSpawn b) {
            return !(a == b);
        }
    }
    /// <summary>
    /// Pairs an ammo power-up stats id with an int Time. Both fields take part in packing, equality
    /// and Copy, and Reset zeroes both.
    /// </summary>
    public sealed class RequestSpawnAmmoPowerUp : IComponent {
        public uint AmmoPowerUpStatsId;
        public int Time;

        public RequestSpawnAmmoPowerUp() {
        }

        public void Reset() {
                        AmmoPowerUpStatsId = 0;
            Time = 0;
        }

        /// <summary>
        /// Returns true at the first field that differs, checking the stats id before Time.
        /// </summary>
        public static bool DifferForPack(RequestSpawnAmmoPowerUp c1, RequestSpawnAmmoPowerUp c2) {
            if(c1.AmmoPowerUpStatsId != c2.AmmoPowerUpStatsId) {
                return true;
            }

            if(c1.Time != c2.Time) {
                return true;
            }

            return false;
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }

        public override bool Equals(object obj) {
            return (obj is RequestSpawnAmmoPowerUp) && ((RequestSpawnAmmoPowerUp)obj) == this;
        }

        /// <summary>
        /// An existing destination component is kept and overwritten rather than replaced, so only
        /// its two field values change.
        /// </summary>
        public static void Copy(TableSet from, TableSet to, uint id) {
            var cFrom = from[id].RequestSpawnAmmoPowerUp;

            if(cFrom == null) {
                to[id].DelRequestSpawnAmmoPowerUp();
                return;
            }

            var cTo = to[id].RequestSpawnAmmoPowerUp;

            if(cTo == null) {
                cTo = to[id].AddRequestSpawnAmmoPowerUp();
            }

            cTo.AmmoPowerUpStatsId = cFrom.AmmoPowerUpStatsId;
            cTo.Time = cFrom.Time;
        }

        /// <summary>
        /// Compares the stats id, then Time; any mismatch ends the check with false.
        /// </summary>
        public static bool operator ==(RequestSpawnAmmoPowerUp a, RequestSpawnAmmoPowerUp b) {
            // If both are null, or reference equals, return true.
            if((object)a == null && (object)b == null) {
                return true;
            }

            // Return false if one or the other is null, but not both
            if((object)a == null && (object)b != null) {
                return false;
            }

            if((object)a != null && (object)b == null) {
                return false;
            }

            if(a.AmmoPowerUpStatsId != b.AmmoPowerUpStatsId) {
                return false;
            }

            if(a.Time != b.Time) {
                return false;
            }

            return true;
        }

        public static bool operator !=(RequestSpawnAmmoPowerUp a, RequestSpawnAmmoPowerUp b) {
            return !(a == b);
        }
    }
    /// <summary>
    /// Pairs a barrel stats id with an int Time, handled exactly like the ammo power-up request:
    /// both fields are packed, compared and copied.
    /// </summary>
    public sealed class RequestSpawnBarrel : IComponent {
        public uint BarrelStatsId;
        public int Time;

        public RequestSpawnBarrel() {
        }

        public void Reset() {
                        BarrelStatsId = 0;
            Time = 0;
        }

        /// <summary>
        /// Example: BarrelStatsId 4 versus 4 with Time 0 versus 2 returns true at the Time check.
        /// </summary>
        public static bool DifferForPack(RequestSpawnBarrel c1, RequestSpawnBarrel c2) {
            if(c1.BarrelStatsId != c2.BarrelStatsId) {
                return true;
            }

            if(c1.Time != c2.Time) {
                return true;
            }

            return false;
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }

        public override bool Equals(object obj) {
            return (obj is RequestSpawnBarrel) && ((RequestSpawnBarrel)obj) == this;
        }

        /// <summary>
        /// Source absent means the destination component is deleted; present means both fields are
        /// written onto a reused or newly added instance.
        /// </summary>
        public static void Copy(TableSet from, TableSet to, uint id) {
            var cFrom = from[id].RequestSpawnBarrel;

            if(cFrom == null) {
                to[id].DelRequestSpawnBarrel();
                return;
            }

            var cTo = to[id].RequestSpawnBarrel;

            if(cTo == null) {
                cTo = to[id].AddRequestSpawnBarrel();
            }

            cTo.BarrelStatsId = cFrom.BarrelStatsId;
            cTo.Time = cFrom.Time;
        }

        public static bool operator ==(RequestSpawnBarrel a, RequestSpawnBarrel b) {
            // If both are null, or reference equals, return true.
            if((object)a == null && (object)b == null) {
                return true;
            }

            // Return false if one or the other is null, but not both
            if((object)a == null && (object)b != null) {
                return false;
            }

            if((object)a != null && (object)b == null) {
                return false;
            }

            if(a.BarrelStatsId != b.BarrelStatsId) {
                return false;
            }

            if(a.Time != b.Time) {
                return false;
            }

            return true;
        }

        public static bool operator !=(RequestSpawnBarrel a, RequestSpawnBarrel b) {
            return !(a == b);
        }
    }
    /// <summary>
    /// Three unsigned counters; every one of them takes part in packing, equality and Copy.
    /// </summary>
    public sealed class Score : IComponent {
        public uint Assists;
        public uint Deaths;
        public uint Kills;

        public Score() {
        }

        public void Reset() {
                        Assists = 0;
            Deaths = 0;
            Kills = 0;
        }

        /// <summary>
        /// Checks Assists, Deaths, then Kills, stopping at the first mismatch. Example: equal
        /// Assists and Deaths with Kills 3 versus 5 returns true.
        /// </summary>
        public static bool DifferForPack(Score c1, Score c2) {
            if(c1.Assists != c2.Assists) {
                return true;
            }

            if(c1.Deaths != c2.Deaths) {
                return true;
            }

            if(c1.Kills != c2.Kills) {
                return true;
            }

            return false;
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }

        public override bool Equals(object obj) {
            return (obj is Score) && ((Score)obj) == this;
        }

        /// <summary>
        /// Overwrites all three counters, so any value the destination held before is replaced and
        /// not merged.
        /// </summary>
        public static void Copy(TableSet from, TableSet to, uint id) {
            var cFrom = from[id].Score;

            if(cFrom == null) {
                to[id].DelScore();
                return;
            }

            var cTo = to[id].Score;

            if(cTo == null) {
                cTo = to[id].AddScore();
            }

            cTo.Assists = cFrom.Assists;
            cTo.Deaths = cFrom.Deaths;
            cTo.Kills = cFrom.Kills;
        }

        /// <summary>
        /// Equal only when all three counters match.
        /// </summary>
        public static bool operator ==(Score a, Score b) {
            // If both are null, or reference equals, return true.
            if((object)a == null && (object)b == null) {
                return true;
            }

            // Return false if one or the other is null, but not both
            if((object)a == null && (object)b != null) {
                return false;
            }

            if((object)a != null && (object)b == null) {
                return false;
            }

            if(a.Assists != b.Assists) {
                return false;
            }

            if(a.Deaths != b.Deaths) {
                return false;
            }

            if(a.Kills != b.Kills) {
                return false;
            }

            return true;
        }

        public static bool operator !=(Score a, Score b) {
            return !(a == b);
        }
    }
    /// <summary>
    /// Holds the currently selected weapon slot as a WeaponSlot value.
    /// </summary>
    public sealed class SelectedWeaponSlot : IComponent {
        public WeaponSlot Current;

        public SelectedWeaponSlot() {
        }

        public void Reset() {
                        // Reset restores Primary as the selected slot; the global:: path names the
                        // RuleBook enum explicitly.
                        Current = global::Aftermath.Common.RuleBook.WeaponSlot.Primary;
        }

        /// <summary>
        /// Only a change of Current counts as a difference for packing.
        /// </summary>
        public static bool DifferForPack(SelectedWeaponSlot c1, SelectedWeaponSlot c2) {
            if(c1.Current != c2.Current) {
                return true;
            }

            return false;
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }

        public override bool Equals(object obj) {
            return (obj is SelectedWeaponSlot) && ((SelectedWeaponSlot)obj) == this;
        }

        /// <summary>
        /// Mirrors presence and the selected slot from the source entity into the destination
        /// entity with the same id.
        /// </summary>
        public static void Copy(TableSet from, TableSet to, uint id) {
            var cFrom = from[id].SelectedWeaponSlot;

            if(cFrom == null) {
                to[id].DelSelectedWeaponSlot();
                return;
            }

            var cTo = to[id].SelectedWeaponSlot;

            if(cTo == null) {
                cTo = to[id].AddSelectedWeaponSlot();
            }

            cTo.Current = cFrom.Current;
        }

        public static bool operator ==(SelectedWeaponSlot a, SelectedWeaponSlot b) {
            // If both are null, or reference equals, return true.
            if((object)a == null && (object)b == null) {
                return true;
            }

            // Return false if one or the other is null, but not both
            if((object)a == null && (object)b != null) {
                return false;
            }

            if((object)a != null && (object)b == null) {
                return false;
            }

            if(a.Current != b.Current) {
                return false;
            }

            return true;
        }

        public static bool operator !=(SelectedWeaponSlot a, SelectedWeaponSlot b) {
            return !(a == b);
        }
    }
    /// <summary>
    /// Field-less marker; its meaning lies only in being present on or absent from an entity.
    /// </summary>
    public sealed class SelectingTarget : IComponent {
        public SelectingTarget() {
        }

        public void Reset() {
        }

        public static bool DifferForPack(SelectingTarget c1, SelectingTarget c2) {
            return false;
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }

        public override bool Equals(object obj) {
            return (obj is SelectingTarget) && ((SelectingTarget)obj) == this;
        }

        /// <summary>
        /// Copy adds or removes the field-less component so the destination matches the source.
        /// </summary>
        public static void Copy(TableSet from, TableSet to, uint id) {
            // Reads the source once; the destination's presence is checked in each branch to
            // decide between add, delete or nothing.
            var cFrom = from[id].SelectingTarget;

            if(to[id].SelectingTarget == null && cFrom != null) {
                to[id].AddSelectingTarget();
            } else if(to[id].SelectingTarget != null && cFrom == null) {
                to[id].DelSelectingTarget();
            }
        }

        /// <summary>
        /// Equality reduces to null handling, since there are no fields to compare.
        /// </summary>
        public static bool operator ==(SelectingTarget a, SelectingTarget b) {
            // If both are null, or reference equals, return true.
            if((object)a == null && (object)b == null) {
                return true;
            }

            // Return false if one or the other is null, but not both
            if((object)a == null && (object)b != null) {
                return false;
            }

            if((object)a != null && (object)b == null) {
                return false;
            }

            return true;
        }

        public static bool operator !=(SelectingTarget a, SelectingTarget b) {
            return !(a == b);
        }
    }
    /// <summary>
    /// Holds Ap, DisplayPercent and Max, but only DisplayPercent takes part in packing and
    /// equality; Ap and Max are carried only by Copy and cleared by Reset.
    /// </summary>
    public sealed class Shield : IComponent {
        public int Ap;
        public int DisplayPercent;
        public uint Max;

        public Shield() {
        }

        public void Reset() {
                        Ap = 0;
            DisplayPercent = 0;
            Max = 0;
        }

        /// <summary>
        /// Example: Ap 40 with DisplayPercent 50 against Ap 35 with DisplayPercent 50 returns
        /// false, because Ap is not compared.
        /// </summary>
        public static bool DifferForPack(Shield c1, Shield c2) {
            if(c1.DisplayPercent != c2.DisplayPercent) {
                return true;
            }

            return false;
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }

        public override bool Equals(object obj) {
            return (obj is Shield) && ((Shield)obj) == this;
        }

        /// <summary>
        /// Copies Ap and Max as well, so the destination matches the source in every field, not
        /// only in the one that == inspects.
        /// </summary>
        public static void Copy(TableSet from, TableSet to, uint id) {
            var cFrom = from[id].Shield;

            if(cFrom == null) {
                to[id].DelShield();
                return;
            }

            var cTo = to[id].Shield;

            if(cTo == null) {
                cTo = to[id].AddShield();
            }

            cTo.Ap = cFrom.Ap;
            cTo.DisplayPercent = cFrom.DisplayPercent;
            cTo.Max = cFrom.Max;
        }

        /// <summary>
        /// Mirrors DifferForPack: two shields with the same DisplayPercent are equal whatever their
        /// Ap or Max values.
        /// </summary>
        public static bool operator ==(Shield a, Shield b) {
            // If both are null, or reference equals, return true.
            if((object)a == null && (object)b == null) {
                return true;
            }

            // Return false if one or the other is null, but not both
            if((object)a == null && (object)b != null) {
                return false;
            }

            if((object)a != null && (object)b == null) {
                return false;
            }

            if(a.DisplayPercent != b.DisplayPercent) {
                return false;
            }

            return true;
        }

        public static bool operator !=(Shield a, Shield b) {
            return !(a == b);
        }
    }
    /// <summary>
    /// Single-field component holding an unsigned StartTime, which is packed, compared and copied.
    /// </summary>
    public sealed class ShieldRegenerationEvent : IComponent {
        public uint StartTime;

        public ShieldRegenerationEvent() {
        }

        public void Reset() {
                        StartTime = 0;
        }

        /// <summary>
        /// True only when the StartTime values differ.
        /// </summary>
        public static bool DifferForPack(ShieldRegenerationEvent c1, ShieldRegenerationEvent c2) {
            if(c1.StartTime != c2.StartTime) {
                return true;
            }

            return false;
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }

        public override bool Equals(object obj) {
            return (obj is ShieldRegenerationEvent) && ((ShieldRegenerationEvent)obj) == this;
        }

        /// <summary>
        /// Deletes the destination component when the source has none; otherwise StartTime is
        /// written onto a reused or newly added instance.
        /// </summary>
        public static void Copy(TableSet from, TableSet to, uint id) {
            var cFrom = from[id].ShieldRegenerationEvent;

            if(cFrom == null) {
                to[id].DelShieldRegenerationEvent();
                return;
            }

            var cTo = to[id].ShieldRegenerationEvent;

            if(cTo == null) {
                cTo = to[id].AddShieldRegenerationEvent();
            }

            cTo.StartTime = cFrom.StartTime;
        }

        public static bool operator ==(ShieldRegenerationEvent a, ShieldRegenerationEvent b) {
            // If both are null, or reference equals, return true.
            if((object)a == null && (object)b == null) {
                return true;
            }

            // Return false if one or the other is null, but not both
            if((object)a == null && (object)b != null) {
                return false;
            }

            if((object)a != null && (object)b == null) {
                return false;
            }

            if(a.StartTime != b.StartTime) {
                return false;
            }

            return true;
        }

        public static bool operator !=(ShieldRegenerationEvent a, ShieldRegenerationEvent b) {
            return !(a == b);
        }
    }
    /// <summary>
    /// Field-less marker; Reset and DifferForPack have no work to do, and Copy only syncs presence.
    /// </summary>
    public sealed class ShootRequest : IComponent {
        public ShootRequest() {
        }

        public void Reset() {
        }

        public static bool DifferForPack(ShootRequest c1, ShootRequest c2) {
            return false;
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }

        public override bool Equals(object obj) {
            return (obj is ShootRequest) && ((ShootRequest)obj) == this;
        }

        /// <summary>
        /// Copy adds or removes the field-less component so the destination matches the source.
        /// </summary>
        public static void Copy(TableSet from, TableSet to, uint id) {
            var cFrom = from[id].ShootRequest;

            // Example: the destination has the marker but the source does not, so the second
            // branch deletes it.
            if(to[id].ShootRequest == null && cFrom != null) {
                to[id].AddShootRequest();
            } else if(to[id].ShootRequest != null && cFrom == null) {
                to[id].DelShootRequest();
            }
        }

        public static bool operator ==(ShootRequest a, ShootRequest b) {
            // If both are null, or reference equals, return true.
            if((object)a == null && (object)b == null) {
                return true;
            }

            // Return false if one or the other is null, but not both
            if((object)a == null && (object)b != null) {
                return false;
            }

            if((object)a != null && (object)b == null) {
                return false;
            }

            return true;
        }

        public static bool operator !=(ShootRequest a, ShootRequest b) {
            return !(a == b);
        }
    }
    /// <summary>
    /// Records a shot: a shooting flag, a shooter id, two time stamps and an optional Target
    /// entity. ShotPlayerWorldTime is copied but left out of packing and equality.
    /// </summary>
    public sealed class Shot : IComponent {
        public bool IsShooting;
        public uint ShooterId;
        public uint ShotPlayerWorldTime;
        public int ShotTime;
        public Entity Target;

        public Shot() {
        }

        public void Reset() {
                        IsShooting = false;
            ShooterId = 0;
            ShotPlayerWorldTime = 0;
            ShotTime = 0;
            // Clearing Target to null also means a reset shot counts as having no target in the
            // presence checks below.
            Target = null;
        }

        /// <summary>
        /// Compares the scalar fields first, then the target by presence and Id rather than by
        /// reference, since entities from two TableSets are separate objects even for the same Id.
        /// </summary>
        public static bool DifferForPack(Shot c1, Shot c2) {
            if(c1.IsShooting != c2.IsShooting) {
                return true;
            }

            if(c1.ShooterId != c2.ShooterId) {
                return true;
            }

            if(c1.ShotTime != c2.ShotTime) {
                return true;
            }

            // Settling presence first means no Id is read from a null target.
            bool c1HasTarget = (c1.Target != null);
            bool c2HasTarget = (c2.Target != null);

            if(c1HasTarget != c2HasTarget) {
                return true;
            }

            // Both flags are equal at this point, so c1 having a target means c2 has one too.
            // Example: Ids 7 and 7 fall through to false, while 7 and 9 return true.
            if(c1HasTarget && (c1.Target.Id != c2.Target.Id)) {
                return true;
            }

            return false;
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }

        public override bool Equals(object obj) {
            return (obj is Shot) && ((Shot)obj) == this;
        }

        /// <summary>
        /// Copies all five fields, including ShotPlayerWorldTime, which packing and equality
        /// ignore.
        /// </summary>
        public static void Copy(TableSet from, TableSet to, uint id) {
            var cFrom = from[id].Shot;

            if(cFrom == null) {
                to[id].DelShot();
                return;
            }

            var cTo = to[id].Shot;

            if(cTo == null) {
                cTo = to[id].AddShot();
            }

            cTo.IsShooting = cFrom.IsShooting;
            cTo.ShooterId = cFrom.ShooterId;
            cTo.ShotPlayerWorldTime = cFrom.ShotPlayerWorldTime;
            cTo.ShotTime = cFrom.ShotTime;
            // Looks up the target by Id in the destination set, so the copy points at the
            // destination's entity and not the source's; a null target stays null.
            cTo.Target = (cFrom.Target != null) ? to[cFrom.Target.Id] : null;
        }

        /// <summary>
        /// Uses the same fields as DifferForPack, with the target compared by Id.
        /// </summary>
        public static bool operator ==(Shot a, Shot b) {
            // If both are null, or reference equals, return true.
            if((object)a == null && (object)b == null) {
                return true;
            }

            // Return false if one or the other is null, but not both
            if((object)a == null && (object)b != null) {
                return false;
            }

            if((object)a != null && (object)b == null) {
                return false;
            }

            if(a.IsShooting != b.IsShooting) {
                return false;
            }

            if(a.ShooterId != b.ShooterId) {
                return false;
            }

            if(a.ShotTime != b.ShotTime) {
                return false;
            }

            // The three target checks reject a null on one side and, when both are set, an Id
            // mismatch; two null targets pass through to true.
            if(a.Target == null && b.Target != null) {
                return false;
            }

            if(a.Target != null && b.Target == null) {
                return false;
            }

            if(a.Target != null && b.Target != null && a.Target.Id != b.Target.Id) {
                return false;
            }

            return true;
        }

        public static bool operator !=(Shot a, Shot b) {
            return !(a == b);
        }
    }
    /// <summary>
    /// Holds charge progress, damage type and value, yet none of these fields takes part in packing
    /// or equality; only Copy and Reset touch them.
    /// </summary>
    public sealed class ShotDamage : IComponent {
        public float DamageChargeProgress;
        public global::Aftermath.Common.WorldState.DamageSystems.DamageType DamageType;
        public uint Value;

        public ShotDamage() {
        }

        public void Reset() {
                        DamageChargeProgress = 0.0f;
            // Reset sets progress to zero, value to zero and the type to DamageType.Normal.
            DamageType = global::Aftermath.Common.WorldState.DamageSystems.DamageType.Normal;
            Value = 0;
        }

        /// <summary>
        /// Always false whatever the fields hold. Example: Value 10 versus 25 still reports no
        /// difference.
        /// </summary>
        public static bool DifferForPack(ShotDamage c1, ShotDamage c2) {
            return false;
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }

        public override bool Equals(object obj) {
            return (obj is ShotDamage) && ((ShotDamage)obj) == this;
        }

        /// <summary>
        /// Unlike the comparison methods, Copy transfers all three fields onto the destination
        /// instance.
        /// </summary>
        public static void Copy(TableSet from, TableSet to, uint id) {
            var cFrom = from[id].ShotDamage;

            if(cFrom == null) {
                to[id].DelShotDamage();
                return;
            }

            var cTo = to[id].ShotDamage;

            if(cTo == null) {
                cTo = to[id].AddShotDamage();
            }

            cTo.DamageChargeProgress = cFrom.DamageChargeProgress;
            cTo.DamageType = cFrom.DamageType;
            cTo.Value = cFrom.Value;
        }

        /// <summary>
        /// Any two non-null instances are equal, because no field is compared after the null
        /// checks.
        /// </summary>
        public static bool operator ==(ShotDamage a, ShotDamage b) {
            // If both are null, or reference equals, return true.
            if((object)a == null && (object)b == null) {
                return true;
            }

            // Return false if one or the other is null, but not both
            if((object)a == null && (object)b != null) {
                return false;
            }

            if((object)a != null && (object)b == null) {
                return false;
            }

            return true;
        }

        public static bool operator !=(ShotDamage a, ShotDamage b) {
            return !(a == b);
        }
    }
    /// <summary>
    /// Two unsigned ids, EntityId and SourceId; both are packed, compared and copied.
    /// </summary>
    public sealed class ShotDamageAfflicted : IComponent {
        public uint EntityId;
        public uint SourceId;

        public ShotDamageAfflicted() {
        }

        public void Reset() {
                        EntityId = 0;
            SourceId = 0;
        }

        /// <summary>
        /// Returns true at the first differing id, checking EntityId before SourceId.
        /// </summary>
        public static bool DifferForPack(ShotDamageAfflicted c1, ShotDamageAfflicted c2) {
            if(c1.EntityId != c2.EntityId) {
                return true;
            }

            if(c1.SourceId != c2.SourceId) {
                return true;
            }

            return false;
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }

        public override bool Equals(object obj) {
            return (obj is ShotDamageAfflicted) && ((ShotDamageAfflicted)obj) == this;
        }

        /// <summary>
        /// Deletes on a missing source component; otherwise both ids are overwritten on a reused or
        /// newly added instance.
        /// </summary>
        public static void Copy(TableSet from, TableSet to, uint id) {
            var cFrom = from[id].ShotDamageAfflicted;

            if(cFrom == null) {
                to[id].DelShotDamageAfflicted();
                return;
            }

            var cTo = to[id].ShotDamageAfflicted;

            if(cTo == null) {
                cTo = to[id].AddShotDamageAfflicted();
            }

            cTo.EntityId = cFrom.EntityId;
            cTo.SourceId = cFrom.SourceId;
        }

        /// <summary>
        /// Equal only when both ids match.
        /// </summary>
        public static bool operator ==(ShotDamageAfflicted a, ShotDamageAfflicted b) {
            // If both are null, or reference equals, return true.
            if((object)a == null && (object)b == null) {
                return true;
            }

            // Return false if one or the other is null, but not both
            if((object)a == null && (object)b != null) {
                return false;
            }

            if((object)a != null && (object)b == null) {
                return false;
            }

            if(a.EntityId != b.EntityId) {
                return false;
            }

            if(a.SourceId != b.SourceId) {
                return false;
            }

            return true;
        }

        public static bool operator !=(ShotDamageAfflicted a, ShotDamageAfflicted b) {
            return !(a == b);
        }
    }
    /// <summary>
    /// Carries a hostility layer and two Entity references. Like ShotDamage, packing and equality
    /// ignore all fields, while Copy transfers them.
    /// </summary>
    public sealed class ShotTarget : IComponent {
        public HostilityLayer HostilityLayer;
        public Entity ShotEntity;
        public Entity TargetEntity;

        public ShotTarget() {
        }

        public void Reset() {
                        // Reset defaults the layer to HostilityLayer.Enemy and clears both entity
                        // references.
                        HostilityLayer = HostilityLayer.Enemy;
            ShotEntity = null;
            TargetEntity = null;
        }

        /// <summary>
        /// Always false, so differences in the layer or in either entity never show up as a packing
        /// difference.
        /// </summary>
        public static bool DifferForPack(ShotTarget c1, ShotTarget c2) {
            return false;
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }

        public override bool Equals(object obj) {
            return (obj is ShotTarget) && ((ShotTarget)obj) == this;
        }

        public static void Copy(TableSet from, TableSet to, uint id) {
            var cFrom = from[id].ShotTarget;

            if(cFrom == null) {
                to[id].DelShotTarget();
                return;
            }

            var cTo = to[id].ShotTarget;

            if(cTo == null) {
                cTo = to[id].AddShotTarget();
            }

            cTo.HostilityLayer = cFrom.HostilityLayer;
            // Both references are looked up again by Id in the destination set, so the copy never
            // points at source-set entities; null references stay null.
            cTo.ShotEntity = (cFrom.ShotEntity != null) ? to[cFrom.ShotEntity.Id] : null;
            cTo.TargetEntity = (cFrom.TargetEntity != null) ? to[cFrom.TargetEntity.Id] : null;
        }

        /// <summary>
        /// Only null handling decides the result; two non-null instances with different targets
        /// still compare equal.
        /// </summary>
        public static bool operator ==(ShotTarget a, ShotTarget b) {
            // If both are null, or reference equals, return true.
            if((object)a == null && (object)b == null) {
                return true;
            }

            // Return false if one or the other is null, but not both
            if((object)a == null && (object)b != null) {
                return false;
            }

            if((object)a != null && (object)b == null) {
                return false;
            }

            return true;
        }

        public static bool operator !=(ShotTarget a, ShotTarget b) {
            return !(a == b);
        }
    }
    /// <summary>
    /// Field-less marker; only its presence on an entity matters.
    /// </summary>
    public sealed class SpawnAvatar : IComponent {
        public SpawnAvatar() {
        }

        public void Reset() {
        }

        public static bool DifferForPack(SpawnAvatar c1, SpawnAvatar c2) {
            return false;
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }

        public override bool Equals(object obj) {
            return (obj is SpawnAvatar) && ((SpawnAvatar)obj) == this;
        }

        /// <summary>
        /// Copy adds or removes the field-less component so the destination matches the source.
        /// </summary>
        public static void Copy(TableSet from, TableSet to, uint id) {
            // Syncs presence only. When source and destination already agree, Copy makes no Add or
            // Del call.
            var cFrom = from[id].SpawnAvatar;

            if(to[id].SpawnAvatar == null && cFrom != null) {
                to[id].AddSpawnAvatar();
            } else if(to[id].SpawnAvatar != null && cFrom == null) {
                to[id].DelSpawnAvatar();
            }
        }

        /// <summary>
        /// Two non-null markers are always equal; a null on exactly one side is the only way to get
        /// false.
        /// </summary>
        public static bool operator ==(SpawnAvatar a, SpawnAvatar b) {
            // If both are null, or reference equals, return true.
            if((object)a == null && (object)b == null) {
                return true;
            }

            // Return false if one or the other is null, but not both
            if((object)a == null && (object)b != null) {
                return false;
            }

            if((object)a != null && (object)b == null) {
                return false;
            }

            return true;
        }

        public static bool operator !=(SpawnAvatar a, SpawnAvatar b) {
            return !(a == b);
        }
    }
    /// <summary>
    /// Single-field component holding an unsigned TeamId, which is reset to zero, packed, compared
    /// and copied.
    /// </summary>
    public sealed class SpawnInZone : IComponent {
        public uint TeamId;

        public SpawnInZone() {
        }

        public void Reset() {
                        TeamId = 0;
        }

        /// <summary>
        /// True only when the TeamId values differ.
        /// </summary>
        public static bool DifferForPack(SpawnInZone c1, SpawnInZone c2) {
            if(c1.TeamId != c2.TeamId) {
                return true;
            }

            return false;
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }

        public override bool Equals(object obj) {
            return (obj is SpawnInZone) && ((SpawnInZone)obj) == this;
        }

        /// <summary>
        /// Deletes on a missing source component; otherwise TeamId is written onto a reused or
        /// newly added destination instance.
        /// </summary>
        public static void Copy(TableSet from, TableSet to, uint id) {
            var cFrom = from[id].SpawnInZone;

            if(cFrom == null) {
                to[id].DelSpawnInZone();
                return;
            }

            var cTo = to[id].SpawnInZone;

            if(cTo == null) {
                cTo = to[id].AddSpawnInZone();
            }

            cTo.TeamId = cFrom.TeamId;
        }

        public static bool operator ==(SpawnInZone a, SpawnInZone b) {
            // If both are null, or reference equals, return true.
            if((object)a == null && (object)b == null) {
                return true;
            }

            // Return false if one or the other is null, but not both
            if((object)a == null && (object)b != null) {
                return false;
            }

            if((object)a != null && (object)b == null) {
                return false;
            }

            if(a.TeamId != b.TeamId) {
                return false;
            }

            return true;
        }

        public static bool operator !=(SpawnInZone a, SpawnInZone b) {
            return !(a == b);
        }
    }
    /// <summary>
    /// Four fields, but only TargetId and WeaponId take part in packing and equality; BurningTick
    /// and OwnerId are carried only by Copy and cleared by Reset.
    /// </summary>
    public sealed class StaticBurningEffect : IComponent {
        public int BurningTick;
        public uint OwnerId;
        public uint TargetId;
        public uint WeaponId;

        public StaticBurningEffect() {
        }

        public void Reset() {
                        BurningTick = 0;
            OwnerId = 0;
            TargetId = 0;
            WeaponId = 0;
        }

        /// <summary>
        /// Example: the same TargetId and WeaponId with BurningTick 3 versus 4 returns false,
        /// because the tick is not compared.
        /// </summary>
        public static bool DifferForPack(StaticBurningEffect c1, StaticBurningEffect c2) {
            if(c1.TargetId != c2.TargetId) {
                return true;
            }

            if(c1.WeaponId != c2.WeaponId) {
                return true;
            }

            return false;
        }

        public override int GetHashCode() {
            return base.GetHashCode();
        }

        public override bool Equals(object obj) {
            return (obj is StaticBurningEffect) && ((StaticBurningEffect)obj) == this;
        }

        /// <summary>
        /// Copies all four fields, including the two that the comparison methods ignore, so the
        /// destination matches the source in full.
        /// </summary>
        public static void Copy(TableSet from, TableSet to, uint id) {
            var cFrom = from[id].StaticBurningEffect;

            if(cFrom == null) {
                to[id].DelStaticBurningEffect();
                return;
            }

            var cTo = to[id].StaticBurningEffect;

            if(cTo == null) {
                cTo = to[id].AddStaticBurningEffect();
            }

            cTo.BurningTick = cFrom.BurningTick;
            cTo.OwnerId = cFrom.OwnerId;
            cTo.TargetId = cFrom.TargetId;
            cTo.WeaponId = cFrom.WeaponId;
        }

        /// <summary>
        /// Mirrors DifferForPack: equal when TargetId and WeaponId match, whatever BurningTick and
        /// OwnerId hold.
        /// </summary>
        public static bool operator ==(StaticBurningEffect a, StaticBurningEffect b) {
            // If both are null, or reference equals, return true.
            if((object)a == null && (object)b == null) {
                return true;
            }

            // Return false if one or the other is null, but not both
            if((object)a == null && (object)b != null) {
                return false;
            }

            if((object)a != null && (object)b == null) {
                return false;
            }

            if(a.TargetId != b.TargetId) {
                return false;
            }

            if(a.WeaponId != b.WeaponId) {
                return false;
            }

            return true;
        }

        public static bool operator !=(StaticBurningEffect a, StaticBurningEffect b) {
            return !(a == b);
        }
    }
}
