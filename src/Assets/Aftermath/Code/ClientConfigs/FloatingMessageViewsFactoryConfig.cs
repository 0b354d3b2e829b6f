/*
 * Holds one floating message view reference as an editor-created asset. The reference is set in
 * the inspector and exposed read-only through Original.
 */
using Aftermath.Client.GamePlay.Views.FloatingMessages;
using UnityEngine;

namespace Assets.Aftermath.Code.ClientConfigs
{
  [CreateAssetMenu(fileName = "FloatingMessageViewsFactoryConfig",
                   menuName = "Configs/Floating Message Views Factory Config")]
  public class FloatingMessageViewsFactoryConfig : ScriptableObject
  {
    [SerializeField] private FloatingMessageView _original;

    public FloatingMessageView Original
    {
      get { return _original; }
    }
  }
}
