/*
 * Holds two post-combat timings as read-only floats set in the inspector: a timeout for waiting on
 * rewards and a delay before the next attempt.
 */
using UnityEngine;

namespace Aftermath.ClientConfigs.PostCombat
{
  [CreateAssetMenu(fileName = "PostCombatConfig", menuName = "Configs/Post Combat Config")]
  public sealed class PostCombatConfig : ScriptableObject
  {
    [SerializeField] private float _rewardsWaitingTimeout;
    [SerializeField] private float _nextAttemptDelay;

    public float RewardsWaitingTimeout
    {
      get { return _rewardsWaitingTimeout; }
    }

    public float NextAttemptDelay
    {
      get { return _nextAttemptDelay; }
    }
  }
}
