/*
 * Serializable slot entry; ItemType feeds the debug prototype path, Item the full-item path.
 */
using System;
 
namespace Aftermath.Client.GamePlay.LocalSimulation.Models {
    [Serializable]
    public sealed class LocalPlayerEquipment {
        public string SlotId;
        public string ItemType;
        public Item Item;
    }
}
