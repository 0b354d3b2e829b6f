/*
 * Loads the scene named by the argument and dispatches the level-loaded signal from the loader's
 * callback, so listeners run only once the loader reports the scene is in place.
 */
namespace Aftermath.Client.Commands
{
    using IoC.Commands;
    using GamePlay.Presentation;
    using Signals.ApplicationSignals;
    
    public sealed class LoadLevelCommand : ICommand<string>
    {
        private readonly ISceneLoader _sceneLoader;
        private readonly ILevelLoadedAction _levelLoadedAction;

        public LoadLevelCommand(ISceneLoader sceneLoader, ILevelLoadedAction levelLoadedAction)
        {
            _sceneLoader = sceneLoader;
            _levelLoadedAction = levelLoadedAction;
        }

        void ICommand<string>.Execute(string mapName)
        {
            _sceneLoader.Load(mapName, OnSceneLoaded);
        }

        /// <summary>
        /// Dispatch happens in the callback rather than straight after Load, which ties it to the
        /// loader's completion.
        /// </summary>
        private void OnSceneLoaded()
        {
            _levelLoadedAction.Dispatch();
        }
    }

}
