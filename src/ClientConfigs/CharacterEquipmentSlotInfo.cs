/*
 * A string-keyed table row that names the category of items this slot accepts.
 */
using System;
using Aftermath.Client.GamePlay.Views;
using UnityEngine;
using UnityEngine.Serialization;

namespace Aftermath.ClientConfigs
{
  [Serializable]
  public class CharacterEquipmentSlotInfo : Row<string>
  {
    public string EquippableItemsCategory;
  }
}
