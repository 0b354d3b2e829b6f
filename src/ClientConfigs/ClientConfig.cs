/*
 * Collects general client tuning values in one asset. These are save and loader timings, match
 * statistic and HUD animation timings, a time-left format, per-class character descriptions, a
 * player name length limit and movement camera parameters. The field initializers only give
 * defaults for newly created assets; values saved in an existing asset override them.
 */
using Aftermath.Client.GamePlay.Views;
using System.Collections.Generic;
using Aftermath.Client.GamePlay.Presentation.KillLog;
using Aftermath.Client.Models;
using UnityEngine;
using UnityEngine.Serialization;

namespace Aftermath.ClientConfigs
{
  [CreateAssetMenu(fileName = "ClientConfig", menuName = "Configs/Client Config")]
  public sealed class ClientConfig : ScriptableObject
  {
    public float SaveIntervalSeconds = 5f;
    public float ShowLoaderDelaySeconds = 1f;
    public float MatchStatisticShowStartTime = 3f;

    public float HudGrenadeAnimationCooldownTreshold = 1f;
    public float HudScreenLastSecondsAnimationTime = 10f;
    public string TimeLeftFormat = string.Empty;

    public List<CharacterClassConfig> CharacterDescription;

    public int PlayerNameMaxLength;

    public CameraParameters MovementCameraParameters;
  }
}
