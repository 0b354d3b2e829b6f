/*
 * Runs the injected systems in list order on one game state and avatar id, committing the pools'
 * deferred changes after each system and before the next one runs. Any exception ends the pass
 * with no rethrow, and the remaining systems in the list do not run for that call.
 */
using System;
using System.Collections.Generic;
using Aftermath.Common;
using Aftermath.Common.ECS;
using Zenject;

namespace Aftermath.Client.GamePlay.ECS
{
    public sealed class EcsExecutor : IEcsExecutor
    {
        private readonly List<ExecutableSystem> _systems;
        private readonly List<string> _ecsNames;

        public EcsExecutor(List<ExecutableSystem> executableSystems)
        {
            _systems = executableSystems;

            _ecsNames = new List<string>();
            foreach (var eSys in executableSystems)
            {
                _ecsNames.Add("Tick ecs system: " + eSys.GetType());
            }
        }

        void IEcsExecutor.Execute(GameState gameState, uint avatarId)
        {
            try
            {
                for (int i = 0; i < _systems.Count; i++)
                {
                    _systems[i].Execute(gameState, avatarId);
                    gameState.Pools.Deferred.Commit();
                }
            }
            catch (Exception e)
            {
            }
        }
    }
}
