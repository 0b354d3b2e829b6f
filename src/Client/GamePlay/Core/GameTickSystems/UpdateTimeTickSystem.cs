/*
 * On every game tick, calls the tick service's Tick once; the GameTickData argument is not read.
 */
namespace Aftermath.Client.GamePlay.Core.GameTickSystems
{
    public sealed class UpdateTimeTickSystem : IGameTickSystem
    {
        private readonly IGameTickService _gameTickService;

        public UpdateTimeTickSystem(IGameTickService gameTickService)
        {
            _gameTickService = gameTickService;
        }

        public void Tick(GameTickData gameTickData)
        {
            _gameTickService.Tick();
        }
    }
}
