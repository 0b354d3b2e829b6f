/*
 * Turns an AI stage into a list of freshly built utility brains. Each brain is a UtilityAi holding
 * weighted options; each option pairs one action with a set of considerations. Most options come
 * from Make, while Inverted flips a single consideration so that the same check can gate opposite
 * options. The in-sight check and the under-fire tracker built in the constructor are shared by
 * every consideration and action that this factory instance creates, and so is the grenade point
 * calculator.
 */
using System.Collections.Generic;
using Aftermath.Common.Match;
using Aftermath.Common.Utils;
using Aftermath.Common.WorldState.AI.Actions;
using Aftermath.Common.WorldState.AI.Considerations;
using Aftermath.Common.WorldState.AI.Interfaces;
using Aftermath.Common.WorldState.AI.UtilityAI;
using Aftermath.Common.WorldState.AI.UtilityAI.Considerations;
using Aftermath.Common.WorldState.AI.UtilityAI.Interfaces;
using Aftermath.Common.WorldState.AI.UtilityAI.Measures;
using Aftermath.Common.WorldState.AI.UtilityAI.Options;
using Aftermath.Common.WorldState.AI.Utils;

namespace Aftermath.Common.WorldState.AI
{
    /// <summary>
    /// Builds the bots' brains for each AI stage from the actions and considerations. Each brain
    /// runs one winning option per bot and tick, so the stages with several concerns (targets,
    /// shooting, grenades) get one brain per concern. Options multiply their considerations.
    /// </summary>
    public class AiUtilityFactory : IAiUtilityFactory
    {
        /// <summary>
        /// Squared distance under which a bot that sees its target stops walking and shoots.
        /// </summary>
        private const float StopDistanceSqr = 25f;
        /// <summary>
        /// Fallback grid size for ChooseTargetConsideration when the rule book has no usable
        /// NavigationGridSize.
        /// </summary>
        private const int DefaultGridSize = 32;

        private readonly CheckTargetInSight _checkTargetInSight;
        private readonly CheckTargetUnderFire _checkTargetUnderFire;
        private readonly RuleBook.TableSet _ruleBook;
        /// <summary>
        /// One calculator instance, handed to every SetGrenadeThrowingParametersAction this factory
        /// builds.
        /// </summary>
        private readonly IGrenadePointCalculation _grenadePoint = new GrenadePointCalculation();

        /// <summary>
        /// The under-fire check is built here from the match history, so all grenade brains from
        /// this factory read the same tracker.
        /// </summary>
        public AiUtilityFactory(CheckTargetInSight checkTargetInSight, GameStateHistory history, RuleBook.TableSet ruleBook)
        {
            _checkTargetInSight = checkTargetInSight;
            _checkTargetUnderFire = new CheckTargetUnderFire(history);
            _ruleBook = ruleBook;
        }

        /// <summary>
        /// Every call constructs new options and considerations, so brains returned by separate
        /// calls share no option objects, only the injected checks. Decision and SelectTarget
        /// return two brains each, and each brain picks its own winner.
        /// </summary>
        public List<IUtilityAi> GetUtilityAis(AiSystems system)
        {
            switch (system)
            {
                case AiSystems.PreBehaviour:
                    return new List<IUtilityAi> { PreBehaviour() };
                case AiSystems.SelectTarget:
                    return new List<IUtilityAi> { HuntTarget(), ShootingTarget() };
                case AiSystems.MovingSystem:
                    return new List<IUtilityAi> { Moving() };
                case AiSystems.Decision:
                    return new List<IUtilityAi> { Shooting(), Grenades() };
                // Stages with no case here get an empty list rather than an exception.
                default:
                    return new List<IUtilityAi>();
            }
        }

        /// <summary>
        /// Starts the option with id 0, multiplies its considerations through MultiplicativeMeasure
        /// and sets a ZeroBreakLimit as its composite limit. Considerations are added in argument
        /// order, and an empty argument list gives an option with no considerations.
        /// </summary>
        private static Option Make(float weight, IAction action, params IConsideration[] considerations)
        {
            var option = new Option(0, weight, new MultiplicativeMeasure(), action)
            {
                LimitCompositeConsider = new ZeroBreakLimit()
            };
            foreach (var consideration in considerations)
            {
                option.AddConsideration(consideration);
            }

            return option;
        }

        /// <summary>
        /// Sets the flag on the instance it receives and returns that same instance. Every call
        /// site passes a newly created consideration, so the inversion never reaches an uninverted
        /// use of the same check.
        /// </summary>
        private static T Inverted<T>(T consideration) where T : IConsideration
        {
            consideration.IsInverted = true;
            return consideration;
        }

        /// <summary>
        /// Holds a single option, so it wins whenever its inverted CanDoAnything score allows it.
        /// </summary>
        private IUtilityAi PreBehaviour()
        {
            return new UtilityAi(
                Make(AiOptionsConstants.DoNothingWeight, new DoNothingAction(),
                    Inverted(new CanDoAnythingConsideration(1f))));
        }

        private IUtilityAi HuntTarget()
        {
            var ai = new UtilityAi(
                Make(AiOptionsConstants.DropTargetWeight, new DropHuntTargetAction(),
                    new TargetLostConsideration(1f, false)));

            // Uses entry 1 of the common bot config, and Grenades reads the same entry.
            var common = _ruleBook.BotsCommonConfig[1];
            // A null config or a non-positive size falls back to the default. For example, a size
            // of 0 gives 32 and a size of 16 stays 16.
            var gridSize = common != null && common.NavigationGridSize > 0 ? common.NavigationGridSize : DefaultGridSize;
            // Adds one choose option per client component id, all with the same weight. With no
            // ids, dropping the hunt target is the only option.
            foreach (var clientId in _ruleBook.Client.ComponentIds)
            {
                ai.AddOption(Make(AiOptionsConstants.ChooseTargetWeight, new ChooseHuntTargetAction(clientId),
                    new ChooseTargetConsideration(gridSize, clientId, 1f),
                    new IsCanReactConsideration(1f)));
            }

            return ai;
        }

        /// <summary>
        /// The TargetLost flag is true in the options about the shooting target and false where the
        /// hunt target is checked. An avatar is chosen only when a hunt target exists, no shooting
        /// target is set yet and the hunt target is not lost.
        /// </summary>
        private IUtilityAi ShootingTarget()
        {
            return new UtilityAi(
                Make(AiOptionsConstants.DropShootTargetWeight, new DropShootingTargetAction(),
                    new TargetLostConsideration(1f, true)),
                Make(AiOptionsConstants.IgnoreShootTargetWeight, new IgnoreShootingTargetAction(),
                    new HasShootingTargetConsideration(1f),
                    new CanIgnoreShootingTargetConsideration(1f)),
                Make(AiOptionsConstants.SelectBarrelWeight, new SelectBarrelShootingTargetAction(_checkTargetInSight),
                    new HasShootingTargetConsideration(1f),
                    Inverted(new IsBarrelSelectedConsideration(1f)),
                    new SelectBarrelConsideration(1f)),
                Make(AiOptionsConstants.SelectAvatarWeight, new SelectAvatarShootingTargetAction(),
                    new HasHuntTargetConsideration(1f),
                    Inverted(new HasShootingTargetConsideration(1f)),
                    Inverted(new TargetLostConsideration(1f, false))));
        }

        /// <summary>
        /// StopDistanceSqr is squared, so 25 stands for a distance of 5. Picking a path also needs
        /// a stale path and a free path request this frame, and moving along it needs an existing
        /// path. The dropping option is the inverse of CanMoveToTarget, so it takes over once that
        /// check fails.
        /// </summary>
        private IUtilityAi Moving()
        {
            return new UtilityAi(
                Make(AiOptionsConstants.PickPathWeight, new PickPathAction(),
                    new HasHuntTargetConsideration(1f),
                    Inverted(new TargetLostConsideration(1f, false)),
                    new CanMoveToTargetConsideration(1f, StopDistanceSqr, _checkTargetInSight),
                    new PathOutdatedConsideration(1f),
                    new CanCallGetPathInThisFrameConsideration(1f)),
                Make(AiOptionsConstants.MoveInputWeight, new MoveInputAction(),
                    new HasPathConsideration(1f),
                    Inverted(new TargetLostConsideration(1f, false)),
                    new CanMoveToTargetConsideration(1f, StopDistanceSqr, _checkTargetInSight)),
                Make(AiOptionsConstants.DropMoveInputWeight, new DropMoveInputAction(),
                    Inverted(new CanMoveToTargetConsideration(1f, StopDistanceSqr, _checkTargetInSight))));
        }

        private IUtilityAi Shooting()
        {
            // Stopping wins when there is nothing to shoot or the target is out of reach.
            var stop = new Option(0, AiOptionsConstants.DropShootInputWeight, new MaxWeightMeasure(), new DropShootInputAction());
            // This option is built directly rather than through Make, so its three considerations
            // are combined by MaxWeightMeasure and one strong reason is enough. The option also
            // gets no ZeroBreakLimit.
            stop.AddConsideration(Inverted(new HasShootingTargetConsideration(1f)));
            stop.AddConsideration(new TargetLostConsideration(1f, true));
            stop.AddConsideration(new CanMoveToTargetConsideration(1f, StopDistanceSqr, _checkTargetInSight));

            // The shoot option multiplies the opposite of the stop reasons, including the inverted
            // CanMoveToTarget check. When the bot is close enough and sees its target, shooting
            // scores while stopping loses that reason.
            return new UtilityAi(
                Make(AiOptionsConstants.ShootInputWeight, new ShootInputAction(),
                    new HasShootingTargetConsideration(1f),
                    Inverted(new TargetLostConsideration(1f, true)),
                    new HasHuntTargetConsideration(1f),
                    Inverted(new CanMoveToTargetConsideration(1f, StopDistanceSqr, _checkTargetInSight))),
                stop);
        }

        private IUtilityAi Grenades()
        {
            var common = _ruleBook.BotsCommonConfig[1];
            // The composite uses MaxWeightMeasure, so the strongest single grenade reason sets its
            // score.
            var reasons = new CompositeConsideration(0, 1f, new MaxWeightMeasure());
            // The reason weights come from the config. Without a config the composite holds no
            // reasons.
            if (common != null)
            {
                reasons.AddConsideration(new ExplosiveOneTargetConsideration(common.ExplosiveOneTargetWeight, AiOptionsConstants.OneEnemy, _checkTargetInSight));
                reasons.AddConsideration(new ExplosiveOneTargetConsideration(common.ExplosiveTwoTargetWeight, AiOptionsConstants.TwoEnemies, _checkTargetInSight));
                reasons.AddConsideration(new ExplosiveOneTargetConsideration(common.ExplosiveThreeTargetWeight, AiOptionsConstants.ThreeEnemies, _checkTargetInSight));
                reasons.AddConsideration(new HealingGrenadeTargetConsideration(common.HealingSelfWeight, AiOptionsConstants.IncludeSelf, AiOptionsConstants.NoAlly, _checkTargetInSight));
                reasons.AddConsideration(new HealingGrenadeTargetConsideration(common.HealingOneAllyWeight, AiOptionsConstants.ExcludeSelf, AiOptionsConstants.OneAlly, _checkTargetInSight));
                reasons.AddConsideration(new HealingGrenadeTargetConsideration(common.HealingTwoAlliesWeight, AiOptionsConstants.ExcludeSelf, AiOptionsConstants.TwoAllies, _checkTargetInSight));
                reasons.AddConsideration(new HealingGrenadeTargetConsideration(common.HealingSelfAndOneAllyWeight, AiOptionsConstants.IncludeSelf, AiOptionsConstants.OneAlly, _checkTargetInSight));
                reasons.AddConsideration(new HealingGrenadeTargetConsideration(common.HealingSelfAndTwoAlliesWeight, AiOptionsConstants.IncludeSelf, AiOptionsConstants.TwoAllies, _checkTargetInSight));
                reasons.AddConsideration(new BarrierGrenadeEnemyInSightConsideration(common.BarrierInSightWeight, _checkTargetInSight));
                reasons.AddConsideration(new BarrierGrenadeTargetUnderFireConsideration(common.BarrierSelfWeight, AiOptionsConstants.IncludeSelf, AiOptionsConstants.NoAlly, _checkTargetInSight, _checkTargetUnderFire));
                reasons.AddConsideration(new BarrierGrenadeTargetUnderFireConsideration(common.BarrierAllyWeight, AiOptionsConstants.ExcludeSelf, AiOptionsConstants.OneAlly, _checkTargetInSight, _checkTargetUnderFire));
                reasons.AddConsideration(new BarrierGrenadeTargetUnderFireConsideration(common.BarrierTwoAlliesWeight, AiOptionsConstants.ExcludeSelf, AiOptionsConstants.TwoAllies, _checkTargetInSight, _checkTargetUnderFire));
                reasons.AddConsideration(new BarrierGrenadeTargetUnderFireConsideration(common.BarrierSelfAndAllyWeight, AiOptionsConstants.IncludeSelf, AiOptionsConstants.OneAlly, _checkTargetInSight, _checkTargetUnderFire));
                reasons.AddConsideration(new BarrierGrenadeTargetUnderFireConsideration(common.BarrierSelfAndTwoAlliesWeight, AiOptionsConstants.IncludeSelf, AiOptionsConstants.TwoAllies, _checkTargetInSight, _checkTargetUnderFire));
            }

            // Both options have the same weight, and the mutually exclusive
            // HasThrowingGrenadeParameters check decides between them. On one tick the parameters
            // are computed if some reason scores, and on a later tick, with parameters present,
            // the throw option takes over.
            return new UtilityAi(
                Make(AiOptionsConstants.ThrowGrenadeWeight, new ThrowGrenadeAction(),
                    new HasThrowingGrenadeParameters(1f)),
                Make(AiOptionsConstants.ThrowGrenadeWeight, new SetGrenadeThrowingParametersAction(_grenadePoint),
                    Inverted(new HasThrowingGrenadeParameters(1f)),
                    reasons));
        }
    }
}
