/*
 * Returns the key of the first rule-book item type whose Name matches exactly, and throws an
 * Exception naming the item when none matches.
 */
namespace Aftermath.Common.Utils
{
    using System;
    using RuleBook;

    public static class ItemUtils
    {
        public static uint FindItemType(TableSet ruleBook, string name)
        {
            foreach (var kpv in ruleBook.ItemType)
            {
                if (kpv.Value.Name == name)
                {
                    return kpv.Key;
                }
            }

            throw new Exception($"Item type {name} not found");
        }
    }
}
