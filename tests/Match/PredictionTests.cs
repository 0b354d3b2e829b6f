/*
 * Checks the client's prediction and reconciliation of the local avatar against server states,
 * plus two ring buffers and a processed-state history. The constructor wires one 64-slot
 * game-state history, a state factory over the same pools, an input sampler whose stick points
 * along +x, a prediction step that runs only ControlSystem, and a reconciliation built over these.
 * State builds a snapshot at a chosen tick whose only varying value is the avatar's x position, so
 * two snapshots can be made to agree or disagree. The reconciliation tests seed the history, mark
 * sampled input ticks, call Reconcile, then read the flag, the replayed velocity and the history
 * slot.
 */
using System.Collections.Generic;
using Aftermath.Client.GamePlay.Core;
using Aftermath.Client.GamePlay.Core.GameTickSystems;
using Aftermath.Client.GamePlay.ECS;
using Aftermath.Client.GamePlay.Factories;
using Aftermath.Client.GamePlay.Inputs;
using Aftermath.Client.GamePlay.Predictions;
using Aftermath.Client.GamePlay.Providers;
using Aftermath.Client.GamePlay.Reconciliation;
using Aftermath.Client.GamePlay.Views;
using Aftermath.Client.Models;
using Aftermath.Common;
using Aftermath.Common.ECS;
using Aftermath.Common.Input;
using Aftermath.Common.Logging;
using Aftermath.Common.Match;
using Aftermath.Common.RuleBook;
using Aftermath.Common.WorldState;
using Xunit;
using RuleBookTableSet = Aftermath.Common.RuleBook.TableSet;

namespace Tests.Match
{
    /// <summary>
    /// Client prediction of the local player: the stick input sampled for a tick drives the avatar in
    /// the predicted state, and a server state that disagrees with the history is replayed up to the
    /// current tick.
    /// </summary>
    public class PredictionTests
    {
        /// <summary>
        /// The same id names the avatar entity in the world state and its input entity, and the
        /// avatar service is set to it, so prediction applies the sampled stick to this entity.
        /// </summary>
        private const uint AvatarId = 5;
        private const uint WeaponId = 6;
        /// <summary>
        /// With the stick fully over, the replayed velocity along x is expected to equal this run
        /// speed, not the walk speed of half of it.
        /// </summary>
        private const float RunSpeed = 6f;

        /// <summary>
        /// One pool set backs the history, the factory and every state built by State, so states
        /// made here can be stored in and compared against the history.
        /// </summary>
        private readonly GameState.GameStatePools _pools = new GameState.GameStatePools();
        private readonly GameStateHistory _history;
        private readonly GameStateFactory _factory;
        private readonly IInputSampler _sampler;
        private readonly IGameStateReconciliation _reconciliation;
        private readonly GameStatePrediction _prediction;

        public PredictionTests()
        {
            // Sixty-four slots, the same size as the sampler's ring, so a tick and the tick 64
            // later share a slot in both; the third test relies on this.
            _history = new GameStateHistory(_pools, 64);
            _factory = new GameStateFactory(NullLog.Instance, _pools);
            var avatar = new PlayerAvatarService();
            avatar.Set(AvatarId);
            var camera = new UnityEngine.GameObject("camera").AddComponent<CameraController>();
            // Stick fully to the right: run along +x.
            var inputData = new InputData {MoveDirection = new UnityEngine.Vector2(1f, 0f)};
            _sampler = new InputSampler(inputData, camera, 64);
            // Only ControlSystem runs during prediction, which is why the tests check the avatar's
            // movement velocity.
            var ecs = new EcsExecutor(new List<ExecutableSystem> {new ControlSystem()});
            _prediction = new GameStatePrediction(_history, _sampler, ecs, avatar);
            // Reconcile needs the history to find the local state, the comparer to detect
            // disagreement, the copier and factory to build the result, and the prediction to
            // replay the ticks after the server's.
            _reconciliation = new GameStateReconciliation(_history, _prediction, new GameStateComparer(),
                new GameStateCopier(), _factory);
        }

        /// <summary>
        /// Snapshots built with the same time but different x are told apart by the comparer in the
        /// first two tests.
        /// </summary>
        private GameState State(int time, float x)
        {
            var gs = _factory.Create();
            gs.RuleBook = new RuleBookTableSet(_pools.RuleBook);
            gs.Time = time;
            var avatar = gs.WorldState.CreateEntity(AvatarId);
            var weapon = gs.WorldState.CreateEntity(WeaponId);
            avatar.AddAvatar();
            var transform = avatar.AddTransform();
            transform.Position = new Volatile.Vector2(x, 0f);
            avatar.AddMovement();
            var stats = avatar.AddCharacterStats();
            stats.RunSpeed = RunSpeed;
            stats.WalkSpeed = RunSpeed / 2;
            avatar.AddCharacterRotation();
            var weaponComponent = weapon.AddWeapon();
            // The weapon names the avatar as owner and the avatar names the weapon as current,
            // linking both ways.
            weaponComponent.Owner = avatar;
            weaponComponent.Slot = WeaponSlot.Default;
            avatar.AddCurrentWeapon().Weapon = weapon;
            // An input entity under the avatar's id gives the replay somewhere to write the
            // sampled input.
            gs.Input.CreateEntity(AvatarId).AddInput();
            return gs;
        }

        [Fact]
        public void MispredictedServerStateIsReplayedWithTheSampledInput()
        {
            // The local prediction for tick 10 had the avatar at x = 3, while the server will say
            // x = 0.
            _history.Put(State(10, 3f));
            // Marks ticks 10, 11 and 12 as sampled, with first arguments 4, 5 and 6, so every tick
            // from the server's state up to the current tick 13 has input to replay.
            for (var tick = 10; tick < 13; tick++)
            {
                _sampler.MarkSample(tick - 6, tick);
            }

            // Current tick 13, server state for tick 10 at x = 0, and the local state for 13; the
            // difference at tick 10 sets the flag.
            var result = _reconciliation.Reconcile(13, new ServerGameStateData {GameState = State(10, 0f)},
                State(13, 3f), AvatarId, out var wrongPrediction);

            Assert.True(wrongPrediction);
            Assert.Equal(13, result.Time);
            // The stick ran the avatar in every replayed tick.
            Assert.Equal(RunSpeed, result.WorldState.Movement[AvatarId].Velocity.x, 3);
            Assert.Equal(0f, result.WorldState.Movement[AvatarId].Velocity.y, 3);
            // The server's word replaced the history at its tick.
            Assert.Equal(0f, _history.Get(10).WorldState.Transform[AvatarId].Position.x, 3);
        }

        [Fact]
        public void AgreeingServerStateKeepsTheLocalPrediction()
        {
            // History and server both put the avatar at x = 0 for tick 10, so no replay is needed.
            _history.Put(State(10, 0f));
            _reconciliation.Reconcile(13, new ServerGameStateData {GameState = State(10, 0f)},
                State(13, 3f), AvatarId, out var wrongPrediction);

            Assert.False(wrongPrediction);
        }

        [Fact]
        public void InputSampledForAnotherTickIsNotApplied()
        {
            // Tick 74 shares tick 10's slot of the input ring; its sample must not be replayed at 10.
            _sampler.MarkSample(68, 74);
            _history.Put(State(10, 3f));

            var result = _reconciliation.Reconcile(13, new ServerGameStateData {GameState = State(10, 0f)},
                State(13, 3f), AvatarId, out _);

            // No input was sampled for ticks 10 to 12, so the avatar does not move.
            Assert.Equal(0f, result.WorldState.Movement[AvatarId].Velocity.x, 3);
        }

        [Fact]
        public void ACatchUpTickBeforeTheFirstStateLeavesNoState()
        {
            // The game loop's catch-up ticks predict before the first server state has been reconciled in.
            var tickData = new GameTickData();
            // The history is empty, so there is no state to predict from.
            new PredictStateTickSystem(_prediction).Tick(tickData);

            Assert.Null(tickData.ProcessingState);
        }

        [Fact]
        public void AnOldTickWhoseSlotHoldsANewerStateLeavesThatStateAlone()
        {
            // A ring of four: ticks 5 and 10 arrive, and 10 takes the slot of the never received tick 6.
            var buffer = new GameStateDataBuffer(4, _factory, new GameStateInterpolator());
            foreach (var tick in new uint[] {5, 10})
            {
                var data = buffer.GetStateToWrite(tick);
                // Time and x are both set to the tick, so x = 10 below shows that slot 2 still
                // holds tick 10's state.
                data.GameState.Copy(State((int) tick, tick));
                buffer.UpdateLast(data);
            }

            Assert.Null(buffer.Get(6));
            Assert.Equal(10, buffer.GetLast().GameState.Time);
            Assert.Equal(10f, buffer.GetLast().GameState.WorldState.Transform[AvatarId].Position.x, 3);
        }

        [Fact]
        public void AStateSavedForATickThatWasSavedWithoutOneIsKept()
        {
            var history = new ProcessedStateHistory();
            // Tick 7 is first saved with no state, then saved again with one; the second save must
            // not be dropped.
            history.PutToHistory(new ProcessedGameStateData(), 7);
            history.PutToHistory(new ProcessedGameStateData {ProcessedState = State(7, 3f)}, 7);

            Assert.Equal(3f, history.GetData(7).ProcessedState.WorldState.Transform[AvatarId].Position.x, 3);
        }
    }
}
