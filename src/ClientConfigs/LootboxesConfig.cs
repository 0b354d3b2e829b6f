/*
 * Maps lootbox ids to LootBoxInfo rows. It also holds the chest content appearance delay and the
 * chest content background materials.
 */
using UnityEngine;

namespace Aftermath.ClientConfigs
{
  [CreateAssetMenu(fileName = "LootboxesConfig", menuName = "Configs/Lootboxes Config")]
  public sealed class LootboxesConfig : Table<LootBoxInfo, string>
  {
    [SerializeField] private float _chestContentAppearanceDelay;
    [SerializeField] private Material[] _chestContentBackgrounds;

    public float ChestContentAppearanceDelay
    {
      get { return _chestContentAppearanceDelay; }
    }

    /// <summary>
    /// Returns the serialized array itself, so a caller that changes its elements changes the
    /// asset's data.
    /// </summary>
    public Material[] ChestContentBackgrounds
    {
      get { return _chestContentBackgrounds; }
    }

    public LootBoxInfo GetLootBoxInfo(string id)
    {
      return Fetch(id);
    }
  }
}
