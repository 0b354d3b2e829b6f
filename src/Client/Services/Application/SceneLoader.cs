using System;
using System.Collections;
using Aftermath.Client.Core.Utilities;
using Aftermath.Client.GamePlay.Presentation;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Aftermath.Client.Services.Application
{
  /// <summary>
  /// Loads a scene by name in place of the current one and calls back once that scene is the
  /// active scene.
  /// </summary>
  public sealed class SceneLoader : ISceneLoader
  {
    private readonly IAsyncProcessor _asyncProcessor;

    public SceneLoader(IAsyncProcessor asyncProcessor)
    {
      _asyncProcessor = asyncProcessor;
    }

    void ISceneLoader.Load(string mapName, Action onFinished)
    {
      SceneManager.LoadScene(mapName);
      _asyncProcessor.StartCoroutine(WaitForScene(mapName, onFinished));
    }

    /// <summary>
    /// The engine swaps the scenes at the start of the next frame, so the check begins one frame
    /// later; this also covers reloading the scene that is already active.
    /// </summary>
    private IEnumerator WaitForScene(string mapName, Action onFinished)
    {
      yield return null;
      yield return new WaitUntil(() => SceneManager.GetActiveScene().name == mapName);
      onFinished.SafeInvoke();
    }
  }
}
