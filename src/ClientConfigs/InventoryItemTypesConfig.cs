/*
 * Maps item type ids to a type string and a type icon through the inherited Fetch.
 */
using System;
using UnityEngine;

namespace Aftermath.ClientConfigs
{
  [CreateAssetMenu(fileName = "InventoryItemTypesConfig",
                   menuName = "Configs/Inventory Item Types Config")]
  public sealed class InventoryItemTypesConfig : Table<InventoryItemTypeInfo, string>
  {
    /// <summary>
    /// Overloads object.GetType by taking a string id.
    /// </summary>
    public InventoryItemTypeInfo GetType(string typeId)
    {
      return Fetch(typeId);
    }
  }

  [Serializable]
  public class InventoryItemTypeInfo : Row<string>
  {
    public string Type;

    public Sprite TypeIcon;
  }
}
