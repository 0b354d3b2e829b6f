/*
 * Holds settings window data: sound on and off label keys with defaults, quality preset keys, and
 * connect and connected label keys plus icons for two platform game services.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Aftermath.ClientConfigs
{
  [CreateAssetMenu(fileName = "SettingsWindowConfig",
                   menuName = "Configs/Settings Window Config")]
  public class SettingsWindowConfig : ScriptableObject
  {
    public string SoundOnKey = "On";
    public string SoundOffKey = "Off";
    public List<string> QualityPresetKeys;

    public string GooglePlayGameServicesConnectLabelKey;
    public string GameCenterPlayGameServicesConnectLabelKey;

    public string GooglePlayGameServicesConnectedLabelKey;
    public string GameCenterPlayGameServicesConnectedLabelKey;

    public Sprite GooglePlayGameServicesIcon;
    public Sprite GameCenterIcon;
  }
}
