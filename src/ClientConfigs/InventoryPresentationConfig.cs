/*
 * Holds one integer, the inventory capacity bias, set in the inspector and exposed read-only.
 */
using UnityEngine;

namespace Aftermath.ClientConfigs
{
  [CreateAssetMenu(fileName = "InventoryPresentationConfig",
                   menuName = "Configs/Inventory Presentation Config")]
  public sealed class InventoryPresentationConfig : ScriptableObject
  {
    [SerializeField] private int _inventoryCapacityBias;

    public int InventoryCapacityBias
    {
      get { return _inventoryCapacityBias; }
    }
  }
}
