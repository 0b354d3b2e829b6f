/*
 * Application-level hooks: Start keeps the device screen from sleeping, and Restart reloads the
 * scene at build index 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Aftermath.Client.Services.Application
{
  public sealed class ApplicationService : IApplicationService
  {
    public ApplicationService()
    {
    }

    void IApplicationService.Start()
    {
      Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    void IApplicationService.Restart()
    {
      SceneManager.LoadScene(0);
    }
  }
}
