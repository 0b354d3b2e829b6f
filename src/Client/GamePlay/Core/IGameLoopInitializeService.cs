/*
 * Initialize starts game loop setup; OnInitilized reports when it is done.
 */
using System;

namespace Aftermath.Client.GamePlay.Core
{
    public interface IGameLoopInitializeService
    {
        event Action OnInitilized;

        void Initialize();
    }
}
