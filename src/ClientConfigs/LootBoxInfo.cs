/*
 * A string-keyed lootbox row that carries an integer priority.
 */
using System;

namespace Aftermath.ClientConfigs
{
  [Serializable]
  public sealed class LootBoxInfo : Row<string>
  {
    public int Priority;
  }
}
