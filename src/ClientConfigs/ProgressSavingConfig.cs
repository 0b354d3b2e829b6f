/*
 * Maps string keys to a platform locale label and icon through the inherited Fetch.
 */
using UnityEngine;

namespace Aftermath.ClientConfigs
{
  [CreateAssetMenu(fileName = "ProgressSavingConfig",
                   menuName = "Configs/Progress Saving Config")]
  public class ProgressSavingConfig : Table<PlatformLocale, string>
  {
    public PlatformLocale GetPlatformLocale(string key)
    {
      return Fetch(key);
    }
  }

  [System.Serializable]
  public class PlatformLocale : Row<string>
  {
    public string Label;

    public Sprite Icon;
  }
}
