/*
 * Runs the server simulation. Init unpacks configuration into the game state, builds navigation
 * and client entities, then creates the ordered system list. Each tick, ApplyInputToGameState
 * copies client input samples recorded for the current time into input components, and
 * AdvanceOneTick increments time and runs every system in list order. The live state, its history
 * ring and the physics world share one set of pools, and Init must run before AdvanceOneTick
 * because the system list only exists afterwards.
 */
using Aftermath.Common.Analytics;
using Aftermath.Common.ECS;
using Aftermath.Common.Input;
using Aftermath.Common.Logging;
using Aftermath.Common.Physics;
using Aftermath.Common.Score;
using Aftermath.Common.WorldState;
using Aftermath.Common.WorldState.AmmoPowerUps;
using Aftermath.Common.WorldState.Barriers;
using Aftermath.Common.WorldState.DamageSystems;
using Aftermath.Common.WorldState.EffectSystems;
using Aftermath.Common.WorldState.ExplosiveBarrels;
using Aftermath.Common.WorldState.FloatingMessages;
using Aftermath.Common.WorldState.GuardianPassive;
using Aftermath.Common.WorldState.Healing;
using Aftermath.Common.WorldState.LineOfSightSystem;
using Aftermath.Common.WorldState.MatchStart;
using Aftermath.Common.WorldState.Shooting;
using Aftermath.Common.WorldState.Ai;
using Aftermath.Common.WorldState.AI;
using Aftermath.Common.RuleBook;
using Aftermath.Common.WorldState.Ai.Pathfinding;
using Aftermath.Common.Utils;
using System.Collections.Generic;
using Aftermath.Common.ConfigParams;
using Aftermath.Common.WorldState.AI.Contexts;
using Aftermath.Common.WorldState.AI.Interfaces;
using Aftermath.Common.WorldState.Grenades;
using Aftermath.Common.WorldState.Weapons;
using RulebookTableSet = Aftermath.Common.RuleBook.TableSet;
using Entity = Aftermath.Common.WorldState.Entity;

namespace Aftermath.Common.Match
{
    public sealed class GameLogic
    {
        public GameState GameState;
        public GameStateHistory History;
        /// <summary>
        /// Null until Init fills it with strings from the unpacked rule book.
        /// </summary>
        public Packer.StringIntMap StringIntMap;
        public readonly PhysicsWorld Physics;
        /// <summary>
        /// Shared by the live state and every history snapshot, since both constructors receive
        /// this instance.
        /// </summary>
        public readonly GameState.GameStatePools Pools;

        /// <summary>
        /// Null until InitSystems runs; AdvanceOneTick walks it front to back.
        /// </summary>
        private List<ExecutableSystem> _systems;

        private readonly IAnalytics _analytics;

        /// <summary>
        /// Set in InitGameState and also stored in _botContext so the AI systems reach it.
        /// </summary>
        private NavigationField _navigationField;

        private readonly CheckTargetInSight _checkTargetInSight;
        private readonly IAiUtilityFactory _aiUtilityFactory;
        /// <summary>
        /// One shared instance handed to every AI system constructed with a context.
        /// </summary>
        private readonly BotContext _botContext;

        /// <summary>
        /// The RuleBook and Score table sets are created empty here and are filled later by the
        /// config unpackers in Init.
        /// </summary>
        public GameLogic(GameLog log, int historySize, IAnalytics analytics)
        {
            _analytics = analytics;
            Pools = new GameState.GameStatePools();
            GameState = new GameState(log, Pools);
            GameState.RuleBook = new RuleBook.TableSet(Pools.RuleBook);
            GameState.Score = new Score.TableSet(Pools.Score);
            History = new GameStateHistory(Pools, historySize);
            // The step of 0.033333335 s is 1/30 s, the same amount MatchLoop subtracts from its
            // backlog per simulated tick.
            Physics = new PhysicsWorld(0.033333335f);

            _checkTargetInSight = new CheckTargetInSight(Physics);
            _aiUtilityFactory = new AiUtilityFactory(_checkTargetInSight, History, GameState.RuleBook);
            _botContext = new BotContext
            {
                BotPaths = new Dictionary<uint, BotPath>()
            };
        }

        /// <summary>
        /// For each avatar, the method mirrors the client's DeltaTimeWithClient, then reads that
        /// client's input ring at Time modulo its length. A sample is used only if it was recorded
        /// for exactly the current tick: with 32 samples at Time 100, slot 4 is used only if its
        /// PlayerSimulationTick is 100. Otherwise the input component keeps its previous values and
        /// LastInputTime does not advance.
        /// </summary>
        public void ApplyInputToGameState(ClientsManager clientsManager)
        {
            foreach (var kvp in GameState.WorldState.Avatar)
            {
                uint id = kvp.Key;

                if (clientsManager.Clients.ContainsKey(id))
                    kvp.Value.DeltaTimeWithClient = clientsManager.Clients[id].DeltaTimeWithClient;

                Sample[] input = clientsManager.GetInput(id);
                // No input buffer means this avatar's input component is left unchanged this tick.
                if (input == null)
                    continue;

                Sample sample = input[GameState.Time % input.Length];

                if (sample.PlayerSimulationTick == GameState.Time)
                {
                    // Relies on an input entity with this id, which InitClients creates for every
                    // rule book client.
                    sample.CopyToComponent(GameState.Input.Input[id]);
                    kvp.Value.LastInputTime = GameState.Time;
                }
            }
        }

        /// <summary>
        /// Time is incremented before the systems run, so they see the new tick, while the input
        /// applied just before was matched against the previous one.
        /// </summary>
        public void AdvanceOneTick()
        {
            GameState.Time++;

            foreach (var system in _systems)
            {
                system.Execute(GameState);
                // Committed after every system rather than once per tick, so each later system
                // runs after the earlier one's deferred changes are applied.
                GameState.Pools.Deferred.Commit();
            }
            
            // Runs once after all systems, before the next SaveToHistory copies the state.
            GameState.WorldState.DeleteEmptyEntities();
        }

        /// <summary>
        /// Copies the state into the history slot for its current Time; MatchLoop calls this before
        /// applying input and advancing.
        /// </summary>
        public void SaveToHistory()
        {
            History.Put(GameState);
        }

        /// <summary>
        /// Linear scan over rule book clients that returns the key of the first one with that
        /// account name, or 0 when none matches.
        /// </summary>
        public uint FindClient(string accountId)
        {
            foreach (var kvp in GameState.RuleBook.Client)
            {
                if (kvp.Value.AccountName == accountId)
                {
                    return kvp.Key;
                }
            }

            return 0;
        }

        public void HandleDroppedClient(uint id)
        {
        }

        /// <summary>
        /// Order matters. The rule book must be unpacked before clients are created from its Client
        /// table and before systems that read it are built. The string map is built last so it
        /// includes strings from the unpacked data.
        /// </summary>
        public void Init(IEnumerable<IDataUnpacker> configAppliers)
        {
            // initialize the game
            InitGameState(configAppliers);
            InitSystems();
            InitClients();

            StringIntMap = new Packer.StringIntMap();
            RulebookTableSet.Packer.AddStrings(GameState.RuleBook, StringIntMap);


        }

        /// <summary>
        /// Each rule book client key becomes the id of a world entity with an avatar, a transform,
        /// a spawn request and a zeroed score. It also gets an input entity with the same id, so
        /// ApplyInputToGameState can index Input by client id.
        /// </summary>
        private void InitClients()
        {
            foreach (var kvp in GameState.RuleBook.Client)
            {
                Entity entity = GameState.WorldState.CreateEntity(kvp.Key);

                entity.AddAvatar();
                entity.AddTransform();
                entity.AddRequestAvatarSpawn(0, 0);
                entity.AddScore(0, 0, 0);

                Input.Entity inputEntity = GameState.Input.CreateEntity(entity.Id);
                inputEntity.AddInput();
            }

            // Row 1 of the rule book's bot difficulty config is replaced only when both conditions
            // hold.
            if (AiHelper.IsOverwriteEnabled && AiHelper.BotDifficultyConfig != null)
            {
                AiHelper.OverWriteBotConfig(GameState.RuleBook[1].BotDifficultyConfig);
            }
        }

        private void InitGameState(IEnumerable<IDataUnpacker> configAppliers)
        {
            // The simulation starts at tick 1, so the first AdvanceOneTick produces tick 2.
            GameState.Time = 1;
            GameState.WorldState.NextId = 1000000;

            // Appliers run in enumeration order and must fill the rule book before the collision
            // precomputation and navigation setup below read it.
            foreach (IDataUnpacker applier in configAppliers)
                applier.Unpack(GameState);

            CollisionDataPrecalculator.Precompute(GameState.RuleBook);

            // Navigation uses the collider diameter from character config row 1, so a radius of
            // 0.5 gives 1.0, and a square cell of the map's grid size on both axes.
            float maxBotUsedDiameter = GameState.RuleBook.CharacterConfig[1].ColliderRadius*2;
            float gridSize = GameState.RuleBook.MapConfig[1].NavigationGridSize;
            _navigationField = new NavigationFieldFactory().CreateNavigationField(new Volatile.Vector2(gridSize, gridSize), maxBotUsedDiameter, GameState.RuleBook);

            _botContext.NavigationField = _navigationField;

            // Init World Entity
            Entity worldEntity = GameState.WorldState.CreateEntity(1);
            // The random component gets fixed constant arguments, identical in every match.
            worldEntity.AddRandom(3221355214, 732807390);
        }

        
        /// <summary>
        /// The list order is the per-tick execution order, since AdvanceOneTick walks it front to
        /// back. Moving an entry changes which other systems' results it sees within the same tick.
        /// </summary>
        private void InitSystems()
        {
            _systems = new List<ExecutableSystem>
            {
                new DelBurningEffectSystem(),
                new BurningEffectSystem(),
                new HealSystem(),
                new CreateLineOfSightsSystem(_checkTargetInSight, GameState.RuleBook),
                
                new AiInitSystem (),
                new AiPreBehaviourSystem(_aiUtilityFactory, _botContext),
                new AiSelectTargetSystem(_aiUtilityFactory, _botContext),
                new AiMovingSystem(_aiUtilityFactory, _botContext),
                new AiDecisionSystem(_aiUtilityFactory, _botContext),
                new DeleteDamageAiInfoSystem(),
                new BotTimeCountingSystem(),
                new InitPhysicsWorldSystem(Physics),
                new RequestAvatarSpawnSystem(),
                new SpawnInZoneSystem(),
                new SpawnAvatarSystem(),
                new CharacterStatsSystem(),
                new WeaponStatsSystem(),
                new WeaponCustomisationSystem(),
                new SetupSpawnedAvatarStatsSystem(), 
                new SpawnBarrelSystem(),
                new SpawnAmmoPowerUpSystem(),
                new DestroyPhysicsDynamicsBodiesSystem(Physics),
                new SpawnPhysicsDynamicsBodiesSystem(Physics),
                new DeathmatchMatchStartSystem(),
                new ControlSystem(),
                new SlowingEffectSystem(),
                new DelSlowingEffectsSystem(),
                new UpdatePhysicsTransformsSystem(Physics),
                new MovePhysicsSystem(Physics),
                new CharacterRotationSystem(),
                new AimingSystem(),
                new PickupAmmoPowerUpSystem(),
                new SteamsSytem(),
                new GhostSystem(),
                new GhostAbilityLockSystem(),
                new GrenadeCreationSystem(),
                new GrenadeThrowScoreSystem(),
                new GrenadeStartThrowSystem(), 
                new GrenadeThrowSystem(Provider<float>.Default), 
                new GrenadeMovementSystem(),
                new GrenadeCollisionExplosingSystem(),
                new GrenadeStartExplosingSystem(), 
                new GrenadeBarrierShieldExplosing(), 
                new GrenadeHealingPoolExplosingSystem(), 
                new GrenadeDamageExplosingSystem(Physics), 
                new GrenadeCompleteExplosingSystem(),
                new StartShootingSystemServer(),
                new ShootingSystem(),
                new WeaponShotLastBulletSystem(),
                new ChangeWeaponSystem(),
                new LowerWeaponSystem(),
                new RiseWeaponSystem(),
                new ReloadingSystem(),
                new ReadyWeaponSystem(),
                new ShotTargetSelectionSystem(Physics, History),
                new WeaponDamageChargeServerSystem(),
                new WeaponPowershotServerSystem(),
                new WeaponDamageReductionFromDistanceSystem(), 
                new WeaponDamageReductionFromOrientationSystem(), 
                new WeaponDamageCombineSystem(),
                new ShotDamageSystem(),                
                new AddAmmoSystem(),
                new DeleteOldKillsSystem(),
                new WorldState.DamageSystems.DamageSystem(),
                new DamageNumberSystem(),
                new DeathSystem(),
                new KillSystem(_analytics),
                new WeaponUsageSystem(),
                new Score.DamageSystem(), 
                new InvisibilityUsageSystem(),
                new BarrelUsageSystem(),
                new DeleteDamageSystem(),
                new ExplosiveBarrelDetonationSystem(Physics),
                new KillsInterpretationSystem(),  // must be run after DamageSystem
                new DestroyCharacterSystem(), 
                new DeleteActiveModifiersSystem(),
                new DestroyExplosiveBarrelSystem(),
                new DestroyAmmoPowerUpSystem(),
                new CharacterRegenerationSystem(),
                new GuardianShieldRegenerationSystem(),
                new BeaconSystem(),
                new HelearSystem(History, Physics),
                new PassiveHealingFloatinMessageSystem(),
                new HealingPoolSystem(),
                new HealingSystem(),
                new MatchStateSystem(),
                new ScoreSystem(), //must be run after KillSystem and DamageSystem
                new DeleteOldDamageMarkersSystem(),
                new InvincibilityRemovingSystem(),
                new UpdateHealthDisplaySystem(),
                new FloatingMessagesRemovingSystem(),
                new GameplayEventProcessingSystem(),
                new AssistTrackingRemovingSystem(),
                new DeleteOldDamageNumbersSystem(),
                new HealingPoolEffectiveUsagesScoreSystem(),
                new BarrierProtectionScoreSystem(),
                new BarrierDestroySystem(),
                new HealingPoolDeleteSystem(),
                new AssistByKillingRemovingSystem(),
                new DeleteLineOfLightSystem(),
                new DelShotDamageAfflictiedSystem(),
                new ExtinguishBurningSystem(),
                new DelExtinguishBurningSystem()
            };
        }
    }
}
