/*
 * Loads a map scene by name and calls back when it finishes.
 */
using System;

namespace Aftermath.Client.GamePlay.Presentation
{
    public interface ISceneLoader
    {
        void Load(string mapName, Action onFinished);
    }
}
