/*
 * Maps weapon ids to a high quality and a low quality shooting view through the inherited Fetch.
 */
using System;
using Aftermath.Client.GamePlay.Views;
using UnityEngine;

namespace Aftermath.ClientConfigs
{
  [CreateAssetMenu(fileName = "ShootingViewFactoryConfig",
                   menuName = "Configs/Shooting View Factory Config")]
  public class ShootingViewFactoryConfig : Table<ShootingViewInfo, string>
  {
    public ShootingViewInfo GetShotInfo(string weaponId)
    {
      return Fetch(weaponId);
    }
  }

  [Serializable]
  public class ShootingViewInfo : Row<string>
  {
    public ShootingView HightQualityEffect;
    public ShootingView LowQualityEffect;
  }
}
