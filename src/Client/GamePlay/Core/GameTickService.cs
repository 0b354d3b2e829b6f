/*
 * Keeps the predicted current server tick and derives the local tick by adding a shift, 6 by
 * default: a predicted tick of 100 gives a local tick of 106. InitServerTime sets the prediction
 * and Tick advances it by one.
 */
namespace Aftermath.Client.GamePlay.Core
{
    public sealed class GameTickService : IGameTickService
    {
        private int _gameTickShift = 6;

        public int GameTickShift
        {
            get { return _gameTickShift; }
            set { _gameTickShift = value; }
        }

        public int CurrentLocalTick
        {
            get { return PredictedCurrentServerTick + GameTickShift ; }
        }

        public int PredictedCurrentServerTick { get; private set; }

        public void InitServerTime(int serverTick)
        {
            PredictedCurrentServerTick = serverTick;
        }

        public void Tick()
        {
            PredictedCurrentServerTick += 1;
        }
    }
}
