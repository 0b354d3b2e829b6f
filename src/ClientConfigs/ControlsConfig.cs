/*
 * Selects the joystick type for controls, and holds only that one serialized enum value.
 */
using UnityEngine;
using Aftermath.Client.Core.Common;
using Aftermath.Client.GamePlay.Services;

namespace Aftermath.ClientConfigs
{
  [CreateAssetMenu(fileName = "ControlsConfig", menuName = "Configs/Controls Config")]
  public sealed class ControlsConfig : ScriptableObject
  {
    public JoystickType JoystickType;
  }
}
