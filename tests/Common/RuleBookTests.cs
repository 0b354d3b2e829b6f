/*
 * Round-trip tests for the rule book tables. A sample book filled across several component tables
 * is packed through BitPacker, either whole or as a diff against an older book. It is then
 * unpacked into a fresh book and compared table by table. Strings are gathered into a StringIntMap
 * before packing, and the unpacking side needs a map holding the same strings. A last test checks
 * that copying one table row between books also carries over a deletion.
 */
using Aftermath.Common.Packer;
using Aftermath.Common.RuleBook;
using Volatile;
using Xunit;

namespace Tests.Common
{
    public class RuleBookTests
    {
        private static TableSet NewBook() => new TableSet(new TableSet.Pools());

        /// <summary>
        /// The tests index these entities by creation order: the team is 1, the player client 2,
        /// the bot client 3 and the Medic class 4. Both clients point at the team entity.
        /// </summary>
        private static TableSet SampleBook()
        {
            var rb = NewBook();
            var team = rb.CreateEntity();
            team.AddTeam();
            rb.CreateEntity().AddClient("acc-1", "Player", team, "Medic", 7, false, 0);
            rb.CreateEntity().AddClient("bot-1", "Bot", team, "Medic", 3, true, 2);
            rb.CreateEntity().AddClass("Medic", 7);
            rb.CreateEntity().AddBeaconStats("A", 300, new Vector2(4f, -6f), 2.5f);
            var wall = rb.CreateEntity();
            wall.AddTransform(new Vector2(10f, 2f), 0f);
            wall.AddStaticCircleCollider(1.5f, 2f);
            var crate = rb.CreateEntity();
            crate.AddTransform(new Vector2(-3f, 5f), 0.25f);
            crate.AddStaticBoxCollider(new Vector2(2f, 1f), 1f);
            rb.CreateEntity().AddInvisibilitySpotStats(new Vector2(0f, 1f), 3f);
            rb.CreateEntity().AddAmmoPowerUpStats(WeaponSlot.Primary, 0.5f, new Vector2(1f, 1f), 0.75f, 10f, 30f);
            return rb;
        }

        /// <summary>
        /// Packs into a fixed 16384-byte buffer and returns all of it, not just the bits written,
        /// so every sample book must fit within that size.
        /// </summary>
        private static byte[] Pack(System.Action<BitPacker> pack)
        {
            var buf = new byte[16384];
            var p = new BitPacker();
            p.Reset(buf, 0, buf.Length);
            pack(p);
            return buf;
        }

        /// <summary>
        /// Reads over the whole buffer length, matching the buffer size Pack produced.
        /// </summary>
        private static BitUnpacker Unpacker(byte[] buf)
        {
            var u = new BitUnpacker();
            u.Reset(buf, 0, buf.Length);
            return u;
        }

        /// <summary>
        /// Checks NextId and every table's count, then each row by key. Most tables compare rows
        /// with ==, while the two collider tables compare only Radius or Size and the invisibility
        /// table only Center.
        /// </summary>
        private static void AssertSame(TableSet expected, TableSet actual)
        {
            Assert.Equal(expected.NextId, actual.NextId);
            Assert.Equal(expected.Team.Count, actual.Team.Count);
            foreach (var kv in expected.Team)
                Assert.True(kv.Value == actual.Team[kv.Key], "team " + kv.Key);
            Assert.Equal(expected.Client.Count, actual.Client.Count);
            foreach (var kv in expected.Client)
                Assert.True(kv.Value == actual.Client[kv.Key], "client " + kv.Key);
            Assert.Equal(expected.Class.Count, actual.Class.Count);
            foreach (var kv in expected.Class)
                Assert.True(kv.Value == actual.Class[kv.Key], "class " + kv.Key);
            Assert.Equal(expected.BeaconStats.Count, actual.BeaconStats.Count);
            foreach (var kv in expected.BeaconStats)
                Assert.True(kv.Value == actual.BeaconStats[kv.Key], "beacon " + kv.Key);
            Assert.Equal(expected.StaticCircleCollider.Count, actual.StaticCircleCollider.Count);
            foreach (var kv in expected.StaticCircleCollider)
                Assert.Equal(kv.Value.Radius, actual.StaticCircleCollider[kv.Key].Radius);
            Assert.Equal(expected.StaticBoxCollider.Count, actual.StaticBoxCollider.Count);
            foreach (var kv in expected.StaticBoxCollider)
                Assert.Equal(kv.Value.Size, actual.StaticBoxCollider[kv.Key].Size);
            Assert.Equal(expected.InvisibilitySpotStats.Count, actual.InvisibilitySpotStats.Count);
            foreach (var kv in expected.InvisibilitySpotStats)
                Assert.Equal(kv.Value.Center, actual.InvisibilitySpotStats[kv.Key].Center);
            Assert.Equal(expected.AmmoPowerUpStats.Count, actual.AmmoPowerUpStats.Count);
            foreach (var kv in expected.AmmoPowerUpStats)
                Assert.True(kv.Value == actual.AmmoPowerUpStats[kv.Key], "ammo power-up " + kv.Key);
            Assert.Equal(expected.Transform.Count, actual.Transform.Count);
            foreach (var kv in expected.Transform)
                Assert.True(kv.Value == actual.Transform[kv.Key], "transform " + kv.Key);
        }

        [Fact]
        public void WholeBookPacksAndUnpacksEqual()
        {
            var rb = SampleBook();
            var strings = new StringIntMap();
            // Strings are gathered before packing and sent in their own buffer. The receiver
            // rebuilds the map from that buffer and unpacks the book with its copy, not the
            // sender's map.
            TableSet.Packer.AddStrings(rb, strings);
            var mapBuf = Pack(strings.Pack);
            var buf = Pack(p => new TableSet.Packer().Pack(rb, p, strings));

            var received = new StringIntMap();
            received.Unpack(Unpacker(mapBuf));
            var result = NewBook();
            new TableSet.Packer().Unpack(result, Unpacker(buf), received);

            AssertSame(rb, result);
            // Checks that the player client's team reference still points at entity 1 after the
            // round trip.
            Assert.Equal(1u, result[2].Client.Team.Id);
        }

        [Fact]
        public void DiffAgainstAnOlderBookRebuildsTheNewOne()
        {
            var older = SampleBook();
            var newer = NewBook();
            newer.Copy(older);
            // Raises the player's level from 7 to 8, so the diff carries a changed row.
            newer[2].Client.Level = 8;
            // Strips entity 4's only component so DeleteEmptyEntities drops the whole entity,
            // giving the diff a removal.
            newer[4].DelClass();
            newer.DeleteEmptyEntities();
            // Adds a new Medic class on a fresh entity, so the diff also carries an addition.
            newer.CreateEntity().AddClass("Medic", 3);

            // One map holding strings from both books is used on both sides, so strings found in
            // only one of the books can still be resolved.
            var strings = new StringIntMap();
            TableSet.Packer.AddStrings(older, strings);
            TableSet.Packer.AddStrings(newer, strings);
            var buf = Pack(p => new TableSet.Packer().PackDiff(older, newer, p, strings));
            var result = NewBook();
            // Applies the diff with the older book as the base and writes the outcome into result.
            new TableSet.Packer().UnpackDiff(older, result, Unpacker(buf), strings);

            AssertSame(newer, result);
            // Entity 4 must be gone, not left behind as an empty entity.
            Assert.Null(result[4]);
            Assert.Equal(1u, result[3].Client.Team.Id);
        }

        [Fact]
        public void CopyingATeamTheSourceNoLongerHasRemovesItFromTheTarget()
        {
            var source = SampleBook();
            var target = NewBook();
            target.Copy(source);
            // Deleting the team after the copy leaves target with a team row that source no longer
            // has.
            source[1].DelTeam();

            // Copies only entity 1's team row; because source has no row, the target's row is
            // expected to be deleted.
            Team.Copy(source, target, 1);

            Assert.Null(target[1].Team);
        }
    }
}
