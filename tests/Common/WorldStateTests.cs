/*
 * Checks the entity table set's round trips: packing a whole state to bits and back, packing a
 * diff against an older state and rebuilding from it, full and per-marker copying, and
 * interpolating transforms. SampleState builds the fixture, Pack and Unpacker wrap one fixed
 * buffer for BitPacker and BitUnpacker, and AssertSame compares the four tables the fixture fills.
 * Each test builds its own states, so nothing is shared between tests.
 */
using Aftermath.Common.Packer;
using Aftermath.Common.WorldState;
using Volatile;
using Xunit;

namespace Tests.Common
{
    public class WorldStateTests
    {
        private static TableSet NewState() => new TableSet(new TableSet.Pools());

        /// <summary>
        /// The three entities cover different mixes: transform, health and movement; transform and
        /// a reload timer; and health alone. The tests address them as 1, 2 and 3 in creation
        /// order.
        /// </summary>
        private static TableSet SampleState()
        {
            var ts = NewState();
            var a = ts.CreateEntity();
            a.AddTransform(new Vector2(1.5f, -2f), 0.5f);
            a.AddHealth(80, 100).DisplayPercent = 80;
            a.AddMovement().Velocity = new Vector2(3f, 0f);
            var b = ts.CreateEntity();
            b.AddTransform(new Vector2(10f, 4f), 1f);
            b.AddWeaponReloading().FinishTime = 42;
            var c = ts.CreateEntity();
            c.AddHealth(5, 50).DisplayPercent = 10;
            return ts;
        }

        /// <summary>
        /// The whole 8192-byte buffer is returned, not just the written part. Unpacker reads over
        /// that same full length, so no byte count has to pass from packing to unpacking.
        /// </summary>
        private static byte[] Pack(System.Action<BitPacker> pack)
        {
            var buf = new byte[8192];
            var p = new BitPacker();
            p.Reset(buf, 0, buf.Length);
            pack(p);
            return buf;
        }

        private static BitUnpacker Unpacker(byte[] buf)
        {
            var u = new BitUnpacker();
            u.Reset(buf, 0, buf.Length);
            return u;
        }

        /// <summary>
        /// Counts are compared per table before each loop because the loops walk only the expected
        /// keys and would miss extra entries in the actual state.
        /// </summary>
        private static void AssertSame(TableSet expected, TableSet actual)
        {
            Assert.Equal(expected.Transform.Count, actual.Transform.Count);
            foreach (var kv in expected.Transform)
            {
                var t = actual.Transform[kv.Key];
                Assert.NotNull(t);
                Assert.True(kv.Value == t, "transform " + kv.Key);
            }
            Assert.Equal(expected.Health.Count, actual.Health.Count);
            foreach (var kv in expected.Health)
            {
                // Health travels as its display percent, which is what == compares.
                Assert.True(kv.Value == actual.Health[kv.Key], "health " + kv.Key);
            }
            Assert.Equal(expected.Movement.Count, actual.Movement.Count);
            foreach (var kv in expected.Movement)
                Assert.Equal(kv.Value.Velocity, actual.Movement[kv.Key].Velocity);
            Assert.Equal(expected.WeaponReloading.Count, actual.WeaponReloading.Count);
            foreach (var kv in expected.WeaponReloading)
                Assert.Equal(kv.Value.FinishTime, actual.WeaponReloading[kv.Key].FinishTime);
        }

        [Fact]
        public void WholeStatePacksAndUnpacksEqual()
        {
            var ts = SampleState();
            var packer = new TableSet.Packer();
            var buf = Pack(p => packer.Pack(ts, p));

            var result = NewState();
            new TableSet.Packer().Unpack(result, Unpacker(buf));

            AssertSame(ts, result);
        }

        [Fact]
        public void DiffAgainstAnOlderStateRebuildsTheNewOne()
        {
            var older = SampleState();
            var newer = NewState();
            // The newer state starts as a copy, so the diff only has to carry the changes below:
            // entity 1 moves and changes velocity, entity 3 loses its only component, and a fourth
            // entity is added.
            newer.Copy(older);
            newer[1].Transform.Position = new Vector2(2.5f, -2f);
            newer[1].Movement.Velocity = new Vector2(0f, 6f);
            newer[3].DelHealth();
            // Entity 3 held only health, so after DelHealth it is empty and is removed here. The
            // diff must carry that deletion, which is checked by result[3] being null.
            newer.DeleteEmptyEntities();
            var d = newer.CreateEntity();
            d.AddTransform(new Vector2(-7f, 8f), 2f);
            d.AddHealth(1, 1).DisplayPercent = 100;

            var buf = Pack(p => new TableSet.Packer().PackDiff(older, newer, p));
            var result = NewState();
            // Unpacking starts from the same older state the diff was packed against and writes
            // into an empty result.
            new TableSet.Packer().UnpackDiff(older, result, Unpacker(buf));

            AssertSame(newer, result);
            Assert.Null(result[3]);
            Assert.NotNull(result[d.Id]);
            // NextId is compared so the rebuilt state goes on numbering new entities as the newer
            // one does.
            Assert.Equal(newer.NextId, result.NextId);
        }

        [Fact]
        public void CopyIsEqualAndIndependent()
        {
            var ts = SampleState();
            var copy = NewState();
            copy.Copy(ts);
            AssertSame(ts, copy);

            // Both a field change and a removed component on the copy must leave the source's
            // values as SampleState set them.
            copy[1].Transform.Position = new Vector2(99f, 99f);
            copy[2].DelWeaponReloading();
            Assert.Equal(new Vector2(1.5f, -2f), ts[1].Transform.Position);
            Assert.Equal(42, ts[2].WeaponReloading.FinishTime);
        }

        [Fact]
        public void CopyingMarkersTheSourceNoLongerHasRemovesThemFromTheTarget()
        {
            var source = SampleState();
            source[1].AddHealable();
            source[1].AddInvisible();
            source[1].AddInsideInSteam();
            source[2].AddWeaponPowershot();
            var target = NewState();
            // The markers are added before the full copy and removed from the source after it, so
            // the target holds markers the source no longer has. Each per-type Copy for one entity
            // id must then delete them.
            target.Copy(source);
            source[1].DelHealable();
            source[1].DelInvisible();
            source[1].DelInsideInSteam();
            source[2].DelWeaponPowershot();

            Healable.Copy(source, target, 1);
            Invisible.Copy(source, target, 1);
            InsideInSteam.Copy(source, target, 1);
            WeaponPowershot.Copy(source, target, 2);

            Assert.Null(target[1].Healable);
            Assert.Null(target[1].Invisible);
            Assert.Null(target[1].InsideInSteam);
            Assert.Null(target[2].WeaponPowershot);
        }

        [Fact]
        public void InterpolatingHalfwayGivesTheMidpoint()
        {
            var from = NewState();
            from.CreateEntity().AddTransform(new Vector2(0f, 10f), 0f);
            var to = NewState();
            to.CreateEntity().AddTransform(new Vector2(4f, 20f), 1f);

            var mid = NewState();
            // With weights of 0.5 each, positions (0,10) and (4,20) give (2,15), and angles 0 and
            // 1 give 0.5.
            mid.Interpolate(from, 0.5f, to, 0.5f);

            Assert.Equal(new Vector2(2f, 15f), mid[1].Transform.Position);
            Assert.Equal(0.5f, mid[1].Transform.Angle);
        }

        [Fact]
        public void InterpolatingAcrossHalfATurnKeepsTheFacing()
        {
            var from = NewState();
            from.CreateEntity().AddTransform(Vector2.zero, 3f);
            var to = NewState();
            to.CreateEntity().AddTransform(Vector2.zero, -3f);

            var mid = NewState();
            // Angles 3 and -3 are about 0.28 radians apart across ±π. Halfway the short way is
            // near π, whose cosine is -1, while a plain average gives 0 with cosine 1. The check
            // holds to three decimals.
            mid.Interpolate(from, 0.5f, to, 0.5f);

            Assert.Equal(-1f, Mathf.Cos(mid[1].Transform.Angle), 3);
        }
    }
}
