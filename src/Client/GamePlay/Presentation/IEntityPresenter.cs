/*
 * Drives entity views through their lifecycle from processed state with Create, Update and
 * Destroy, and is IDisposable for teardown.
 */
using System;
using Aftermath.Client.GamePlay.Core;

namespace Aftermath.Client.GamePlay.Presentation
{
    public interface IEntityPresenter: IDisposable
    {
        void Create(ProcessedGameStateData stateData);
        
        void Update(ProcessedGameStateData stateData);

        void Destroy(ProcessedGameStateData stateData);
    }
}
