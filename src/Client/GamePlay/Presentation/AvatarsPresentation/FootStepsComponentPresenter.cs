/*
 * State is kept per avatar id in two dictionaries. InitComponent caches the view's
 * FootStepsEffect, searching inactive children too, sets the state to silent, and loads the
 * class's walk and run sounds. UpdateComponent computes a state and calls the effect only when it
 * changes, stopping the old loop before starting the new one.
 */
using System.Collections.Generic;
using Aftermath.Client.GamePlay.Core;
using Aftermath.Client.GamePlay.Views;
using Aftermath.Client.GamePlay.Views.SoundsViews;
using Aftermath.ClientConfigs;

namespace Aftermath.Client.GamePlay.Presentation.AvatarsPresentation
{
    /// <summary>
    /// Plays the class's walk or run steps from the avatar's speed: above halfway between its walk
    /// and run speeds it runs, above zero it walks, otherwise it is silent.
    /// </summary>
    public sealed class FootStepsComponentPresenter : IComponentPresenter
    {
        /// <summary>
        /// Speeds at or below this count as standing still, so tiny leftover velocity stays silent.
        /// </summary>
        private const float StopSpeed = 0.01f;

        private readonly Dictionary<string, CharacterClassConfig> _classConfigs;
        private readonly Dictionary<uint, FootStepsEffect> _effects = new Dictionary<uint, FootStepsEffect>();
        private readonly Dictionary<uint, int> _states = new Dictionary<uint, int>();

        public FootStepsComponentPresenter(Dictionary<string, CharacterClassConfig> classConfigs)
        {
            _classConfigs = classConfigs;
        }

        public void InitComponent(ProcessedGameStateData gs, uint id, IEntityView view)
        {
            var effect = view.GameObject.GetComponentInChildren<FootStepsEffect>(true);
            _effects[id] = effect;
            _states[id] = 0;
            if (effect == null)
                return;

            // If the class has no config, the effect is left without step sounds.
            var className = gs.ProcessedState.RuleBook.Client[id].ClassName;
            if (_classConfigs.TryGetValue(className, out var config))
            {
                effect.InitStepEffects(config.WalkSound, config.RunSound);
            }
        }

        public void UpdateComponent(ProcessedGameStateData gs, uint id, IEntityView view)
        {
            // An id that never went through InitComponent, or a view without the effect, plays
            // nothing.
            if (!_effects.TryGetValue(id, out var effect) || effect == null)
                return;

            var worldState = gs.ProcessedState.WorldState;
            var movement = worldState.Movement[id];
            var stats = worldState.CharacterStats[id];
            // 0 silent, 1 walking, 2 running.
            var state = 0;
            if (movement != null && worldState.Health[id] != null)
            {
                var speed = movement.Velocity.magnitude;
                // Example: walk 3 and run 6 give runFrom 4.5, so speed 5 runs and speed 2 walks.
                // Without character stats runFrom is float.MaxValue, so the avatar can only walk.
                var runFrom = stats != null ? (stats.WalkSpeed + stats.RunSpeed) * 0.5f : float.MaxValue;
                if (speed > runFrom)
                    state = 2;
                else if (speed > StopSpeed)
                    state = 1;
            }

            // Set together with the effect in InitComponent, so this lookup finds the id once the
            // check above passes.
            var previous = _states[id];
            if (previous == state)
                return;

            // For example, going from 2 to 1 calls StopRun, then PlayWalk.
            if (previous == 1) effect.StopWalk();
            if (previous == 2) effect.StopRun();
            if (state == 1) effect.PlayWalk();
            if (state == 2) effect.PlayRun();
            _states[id] = state;
        }
    }
}
