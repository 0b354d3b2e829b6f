/*
 * Feeds a one-map JSON document through the map name converter and the JSON map unpacker into a
 * fresh game state's rule book. It then checks that each JSON object type lands in its own rule
 * book table with the values from the JSON. The JSON holds one object of every type, each with
 * distinct numbers, so a value copied to the wrong field shows up in an assertion.
 */
using Aftermath.Common;
using Aftermath.Common.ConfigParams;
using Aftermath.Common.ConfigParams.Map.Convert;
using Aftermath.Common.ConfigParams.Map.Packing;
using Aftermath.Common.ConfigParams.Map.Packing.Json;
using Aftermath.Common.ConfigParams.Settings;
using Aftermath.Common.RuleBook;
using Volatile;
using Xunit;

namespace Tests.Common
{
    public class MapLoadingTests
    {
        private sealed class OneMap : IJsonMapProvider
        {
            /// <summary>
            /// Only the map named Yard has JSON here, so the name given to the converter below must
            /// match it.
            /// </summary>
            public string Get(string mapName) => mapName == "Yard" ? Json : string.Empty;
        }

        private const string Json = @"{
  ""Name"": ""Yard"",
  ""Objects"": [
    { ""Type"": ""SpawnPoint"", ""Position"": { ""x"": -20, ""y"": 0 }, ""TeamId"": 2, ""Size"": { ""x"": 4, ""y"": 6 } },
    { ""Type"": ""StaticBoxCollider"", ""Position"": { ""x"": 5, ""y"": 5 }, ""Angle"": 0.5, ""Size"": { ""x"": 2, ""y"": 1 }, ""Height"": 1.5 },
    { ""Type"": ""StaticCircleCollider"", ""Position"": { ""x"": -3, ""y"": 2 }, ""Radius"": 0.75, ""Height"": 2 },
    { ""Type"": ""Beacon"", ""Position"": { ""x"": 0, ""y"": 10 }, ""Name"": ""B"", ""Radius"": 3, ""CaptureTime"": 150 },
    { ""Type"": ""ExplosiveBarrel"", ""Position"": { ""x"": 7, ""y"": -1 }, ""Radius"": 0.5, ""Height"": 1 },
    { ""Type"": ""AmmoPowerUp"", ""Position"": { ""x"": 1, ""y"": 1 }, ""Radius"": 0.6, ""AmmoPowerUpType"": ""Secondary"", ""AmmoCountPercent"": 0.25, ""StartSpawnTime"": 5, ""RespawnTime"": 20 }
  ]
}";

        [Fact]
        public void MapJsonBecomesRuleBookEntities()
        {
            var pools = new GameState.GameStatePools();
            var gs = new GameState(null, pools);
            // The rule book tables are built from the same pools the game state was given.
            gs.RuleBook = new TableSet(pools.RuleBook);

            // The appliers run in array order: the name converter first, then the JSON unpacker.
            var appliers = new IDataUnpacker[]
            {
                new MapNameConverter("Yard"),
                new JsonMapUnpacker(new MapConverter(), new OneMap()),
            };
            foreach (var applier in appliers)
                applier.Unpack(gs);

            var rb = gs.RuleBook;
            Assert.Equal("Yard", rb.MapConfig[1].MapName);

            Assert.Equal(1, rb.SpawnZone.Count);
            foreach (var zone in rb.SpawnZone.ComponentValues)
            {
                // TeamId 2 in the JSON becomes the zone's team id, and the object's Position
                // becomes the zone's Centre.
                Assert.Equal(2u, zone.Team.Id);
                Assert.Equal(new Vector2(-20f, 0f), zone.Centre);
                Assert.Equal(new Vector2(4f, 6f), zone.Size);
            }

            Assert.Equal(1, rb.StaticBoxCollider.Count);
            // A box collider is split across two tables under one key: its size sits in
            // StaticBoxCollider, while position and angle sit in Transform.
            foreach (var kv in rb.StaticBoxCollider)
            {
                Assert.Equal(new Vector2(2f, 1f), kv.Value.Size);
                Assert.Equal(new Vector2(5f, 5f), rb.Transform[kv.Key].Position);
                Assert.Equal(0.5f, rb.Transform[kv.Key].Angle);
            }

            Assert.Equal(1, rb.StaticCircleCollider.Count);
            foreach (var kv in rb.StaticCircleCollider)
            {
                Assert.Equal(0.75f, kv.Value.Radius);
                Assert.Equal(new Vector2(-3f, 2f), rb.Transform[kv.Key].Position);
            }

            // The count is asserted after this loop, which would pass with no beacons at all
            // without that check.
            foreach (var beacon in rb.BeaconStats.ComponentValues)
            {
                Assert.Equal("B", beacon.Name);
                Assert.Equal(150u, beacon.CaptureTime);
                Assert.Equal(new Vector2(0f, 10f), beacon.Center);
            }
            Assert.Equal(1, rb.BeaconStats.Count);

            Assert.Equal(1, rb.ExplosiveBarrelStats.Count);
            foreach (var barrel in rb.ExplosiveBarrelStats.ComponentValues)
                Assert.Equal(new Vector2(7f, -1f), barrel.Center);

            Assert.Equal(1, rb.AmmoPowerUpStats.Count);
            foreach (var powerUp in rb.AmmoPowerUpStats.ComponentValues)
            {
                // The string Secondary in the JSON is parsed into the WeaponSlot enum, and
                // RespawnTime 20 is read as a float.
                Assert.Equal(WeaponSlot.Secondary, powerUp.AmmoPowerUpType);
                Assert.Equal(0.25f, powerUp.AmmoCountPercent);
                Assert.Equal(20f, powerUp.RespawnTime);
            }
        }
    }
}
