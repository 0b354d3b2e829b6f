/*
 * Builds a whole match through GameLogic from a rule book filled in code, then lets tests step it
 * tick by tick and steer clients through their input records. The constructor hands Fill to a
 * DataUnpacker, so the tables are written when Logic.Init reads them. Fill lays down the configs,
 * two teams with spawn zones, the wall, one class, one rifle and three clients, then calls the
 * test's tune callback last so it can change or add anything. Stats go in through Set, which
 * writes a field by name together with its Op partner.
 */
using System.Collections.Generic;
using Aftermath.Common;
using Aftermath.Common.Analytics;
using Aftermath.Common.ConfigParams;
using Aftermath.Common.Logging;
using Aftermath.Common.Match;
using Aftermath.Common.RuleBook;
using Volatile;

namespace Tests.Rules
{
    /// <summary>
    /// A small match through GameLogic: team 10 holds the human 2 (spawning at (-6, 0)), team 11 the
    /// human 3 and the bot 4 (spawning at (6, 0)); a wall 1 x 6 stands at the origin.
    /// </summary>
    internal sealed class SmallMatch
    {
        /// <summary>
        /// These are also the clients' rule-book entity ids; each client's weapon instance has id
        /// 100 plus the client's id.
        /// </summary>
        public const uint Human = 2, Enemy = 3, Bot = 4;
        public readonly GameLogic Logic = new GameLogic(new GameLog(NullLog.Instance), 64, new NullAnalytics());
        public GameState Gs => Logic.GameState;

        public SmallMatch(bool botsEnabled = false, System.Action<TableSet> tune = null)
        {
            Logic.Init(new List<IDataUnpacker> { new DataUnpacker(gs => Fill(gs.RuleBook, botsEnabled, tune)) });
        }

        /// <summary>
        /// Reads the live world by entity id, so the ids given in the rule book reach characters
        /// and map objects alike.
        /// </summary>
        public Aftermath.Common.WorldState.Entity this[uint id] => Gs.WorldState[id];

        public void Tick(int n = 1)
        {
            for (var i = 0; i < n; i++)
            {
                // A client's sample names the world tick it saw last.
                foreach (var id in new[] { Human, Enemy, Bot })
                    Gs.Input.Input[id].WorldTime = (uint) Gs.Time;
                Logic.AdvanceOneTick();
                // Each tick is saved to history right after it is advanced.
                Logic.SaveToHistory();
            }
        }

        /// <summary>Ticks until the condition holds; false after the limit.</summary>
        public bool TickUntil(System.Func<bool> done, int limit = 300)
        {
            for (var i = 0; i < limit; i++)
            {
                // Checked before ticking, so a condition that already holds costs no tick; at most
                // limit ticks run, followed by one last check.
                if (done()) return true;
                Tick();
            }
            return done();
        }

        /// <summary>
        /// The record the next Tick reads. A value set here, such as a held button, stays until the
        /// test changes it.
        /// </summary>
        public Aftermath.Common.Input.Input Input(uint id) => Gs.Input.Input[id];

        public static void Set(object modifier, string stat, float value)
        {
            var t = modifier.GetType();
            // Both fields must exist and take a float: GetField returns null for an unknown name,
            // and SetValue does not convert a boxed float to another type.
            t.GetField(stat).SetValue(modifier, value);
            // The paired Op field makes the value replace the stat at this modifier's stage.
            t.GetField(stat + "Op").SetValue(modifier, StatModifier.Op.Set);
        }

        private static void Fill(TableSet rb, bool botsEnabled, System.Action<TableSet> tune)
        {
            // Entity 1 carries the match-wide configs.
            var e = rb.CreateEntity(1);
            var match = e.AddMatchConfig();
            match.DurationSeconds = 600;
            match.GameId = "rules";
            var character = e.AddCharacterConfig();
            character.ColliderRadius = 0.5f;
            character.ColliderHeight = 2f;
            e.AddEffectsConfig();
            var grenade = e.AddGrenadeConfig();
            grenade.Gravity = 10f;
            grenade.MinThrowDistance = 1f;
            grenade.MaxThrowDistance = 8f;
            grenade.MinThrowAngle = 30f;
            grenade.MaxThrowAngle = 60f;
            grenade.GrenadeCancelTreshold = 0.1f;
            grenade.StartingHeight = 1.5f;
            grenade.R = 0.2f;
            grenade.FloorRestitution = 0.3f;
            grenade.FloorDampening = 0.5f;
            grenade.WallRestitution = 0.5f;
            grenade.TallWallHeight = 3f;
            e.AddFloatingMessagesConfig().LifeTimeInSeconds = 1f;
            var bots = e.AddBotsCommonConfig();
            bots.Enabled = botsEnabled;
            bots.SecondsToReplaceInactivePlayer = 10000f;
            bots.UpdatePathIntervalSeconds = 1f;
            var map = e.AddMapConfig();
            map.MapName = "rules";
            map.NavigationGridSize = 0.5f;

            var difficulty = rb.CreateEntity(5).AddBotDifficultyConfig();
            difficulty.DifficultyValue = 1;
            difficulty.Precision = 1f;
            difficulty.ReactionChance = 1f;

            var teamA = rb.CreateEntity(10);
            teamA.AddTeam();
            var teamB = rb.CreateEntity(11);
            teamB.AddTeam();
            rb.CreateEntity(12).AddSpawnZone(teamA, new Vector2(-6f, 0f), Vector2.zero);
            rb.CreateEntity(13).AddSpawnZone(teamB, new Vector2(6f, 0f), Vector2.zero);

            var wall = rb.CreateEntity(20);
            wall.AddTransform(Vector2.zero, 0f);
            // A 1 x 6 footprint centred on the origin: x runs from -0.5 to 0.5 and y from -3 to 3,
            // between the two spawns.
            wall.AddStaticBoxCollider(new Vector2(1f, 6f), 4f);

            // The class every client plays; tests reach its modifier through
            // rb.CharacterModifier[30].
            var cls = rb.CreateEntity(30);
            cls.AddClass("Stalker", 1);
            var cm = cls.AddCharacterModifier();
            cm.Stage = StatModifier.Stage.Class;
            // 100 health against the rifle's 40 a shot, so three hits kill.
            Set(cm, "MaxHealth", 100);
            Set(cm, "RunSpeed", 4);
            Set(cm, "WalkSpeed", 2);
            Set(cm, "TurnSpeed", 20);
            Set(cm, "ReviveTimeSeconds", 1);
            Set(cm, "RegenerationDelay", 100);
            Set(cm, "GrenadeCooldownTime", 1);
            Set(cm, "GrenadeThrowingTime", 0.2f);
            Set(cm, "GrenadeExplosingTime", 2f);
            Set(cm, "GrenadeExplosingRadius", 3);
            Set(cm, "GrenadeExplosingMaxDamage", 30);
            Set(cm, "GrenadeExplosingMinDamage", 10);
            Set(cm, "GrenadeExplosingDamageMode", 1);
            Set(cm, "SwitchToGrenadeTime", 0.1f);
            Set(cm, "SwitchFromGrenadeTime", 0.1f);

            var rifle = rb.CreateEntity(40);
            rifle.AddItemType("rifle", "primary_weapon");
            var wm = rifle.AddWeaponModifier();
            // Attached to the rifle type; tests reach it through rb.WeaponModifier[40].
            wm.Stage = StatModifier.Stage.EquipmentType;
            ArmRifle(wm);

            AddClient(rb, Human, teamA, false, rifle);
            AddClient(rb, Enemy, teamB, false, rifle);
            AddClient(rb, Bot, teamB, true, rifle);
            // Runs last, so a test's changes override everything above.
            tune?.Invoke(rb);
        }

        /// <summary>The rifle's stats: 40 a shot, 5 shots a second, 20 m.</summary>
        public static void ArmRifle(WeaponModifier wm)
        {
            Set(wm, "ShotDamage", 40);
            Set(wm, "ShotDistance", 20);
            Set(wm, "ShotDelay", 0.2f);
            // A clip of 10 with 30 in reserve; the power-up test lowers the reserve to watch it
            // refill.
            Set(wm, "ClipSize", 10);
            Set(wm, "InitialAmmoReserve", 30);
            Set(wm, "MaxAmmoReserve", 30);
            Set(wm, "ReloadTime", 0.5f);
            Set(wm, "ShootingConeAngle", 30);
            Set(wm, "AimingAssistConeAngle", 30);
            Set(wm, "ShowWeaponDuration", 0.1f);
            Set(wm, "HideWeaponDuration", 0.1f);
            Set(wm, "BurstSize", 1);
        }

        private static void AddClient(TableSet rb, uint id, Entity team, bool bot, Entity weaponType)
        {
            var client = rb.CreateEntity(id);
            // The class name matches the one declared on entity 30.
            client.AddClient("acc" + id, "player" + id, team, "Stalker", 1, bot, 1);
            // The weapon instance id, 100 plus the client's id, is how tests reach a client's
            // weapon.
            rb.CreateEntity(100 + id).AddItemInstance(client, weaponType, 1, "", "", 1, default);
        }
    }
}
