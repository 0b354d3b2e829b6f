/*
 * Holds the app store link string for the published app.
 */
using UnityEngine;

namespace Aftermath.ClientConfigs
{
  [CreateAssetMenu(fileName = "PublishStoreConfig", menuName = "Configs/Publish Store config")]
  public class PublishStoreConfig : ScriptableObject
  {
    public string AppStoreLink;
  }
}
