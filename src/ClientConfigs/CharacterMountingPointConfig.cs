/*
 * A creatable asset type for character mounting points. It adds nothing to the rotation angle and
 * axis inherited from MountingPointConfig.
 */
using Aftermath.Client.GamePlay.Views;
using UnityEngine;

namespace Aftermath.ClientConfigs
{
  [CreateAssetMenu(fileName = "CharacterMountingPointConfig",
                   menuName = "Configs/Character mounting point config")]
  public sealed class CharacterMountingPointConfig : MountingPointConfig
  {
  }
}
