/*
 * Names the grenade id and holds separate grenade configs for high and low quality.
 */
using Aftermath.Client.GamePlay.Views;
using UnityEngine;

namespace Aftermath.ClientConfigs
{
  [CreateAssetMenu(fileName = "GrenadesConfig", menuName = "Configs/Avatar/Grenades Config")]
  public class GrenadesConfig : ScriptableObject
  {
    public string GrenadeId = "grenade";

    public QualityGrenadeConfig HighQualityGrenadeConfig;

    public QualityGrenadeConfig LowQualityGrenadeConfig;
  }
}
