/*
 * Shows the splash and loader windows, then starts a coroutine that waits and loads the scene
 * named "LauncherScene". Execute returns as soon as the coroutine starts, and the scene load
 * happens later.
 */
using System.Collections;
using Aftermath.Client.Core.Presentation;
using Aftermath.Client.Core.Utilities;
using Aftermath.Client.GamePlay.Presentation;
using Aftermath.Client.Presentation.ViewModels.Windows;
using Aftermath.IoC.Commands;
using UnityEngine;

namespace Aftermath.Client.Commands
{
	public class ShowStartupSplashCommand : ICommand
	{
		private readonly SplashWindow _splashWindow;
		private readonly IAsyncProcessor _asyncProcessor;
		private readonly ISceneLoader _isSceneLoader;
		private readonly LoaderWindow _loaderWindow;

		public ShowStartupSplashCommand(SplashWindow splashWindow, ISceneLoader isSceneLoader,
			IAsyncProcessor asyncProcessor, LoaderWindow loaderWindow)
		{
			_splashWindow = splashWindow;
			_isSceneLoader = isSceneLoader;
			_asyncProcessor = asyncProcessor;
			_loaderWindow = loaderWindow;
		}

		public void Execute()
		{
			((IView)_splashWindow).Show();
			((IView)_loaderWindow).Show();
			// The coroutine runs on the async processor, so this command keeps no reference to it
			// after starting it.
			_asyncProcessor.StartCoroutine(WaitForFrame());
		}

		private IEnumerator WaitForFrame()
		{
			// The wait is a fixed 0.1 seconds, not a single frame. WaitForSeconds uses scaled
			// time, so with Time.timeScale at 0 the load would never be reached.
			yield return new WaitForSeconds(0.1f);
			_isSceneLoader.Load("LauncherScene", null);
		}
	}
}
