using Aftermath.IoC.Commands;
using UnityEngine;

namespace Aftermath.Client.GamePlay.Commands
{
    /// <summary>
    /// Sets the frame rate the application aims for.
    /// </summary>
    public sealed class SetApplicationTargetFrameRateCommand : ICommand<int>
    {
        public void Execute(int frameRate)
        {
            Application.targetFrameRate = frameRate;
        }
    }
}
