/*
 * Holds the maximum kill log message count as a read-only integer set in the inspector.
 */
using UnityEngine;

namespace Aftermath.ClientConfigs.KillLog
{
  [CreateAssetMenu(fileName = "KillLogPresentationConfig", menuName = "Configs/Kill Log PresentationConfig")]
  public sealed class KillLogPresentationConfig : ScriptableObject
  {
    [SerializeField] private int _maxMsgCount;

    public int MaxMsgCount
    {
      get { return _maxMsgCount; }
    }
  }
}
