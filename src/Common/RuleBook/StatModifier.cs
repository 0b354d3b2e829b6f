/*
 * Defines the operations and ordered stages of stat modifiers; StageCount is the largest Stage
 * value plus one, which is 5 for the stages listed.
 */
using System.Linq;

namespace Aftermath.Common.RuleBook
{
    public static class StatModifier
    {
        public static readonly int StageCount = System.Enum.GetValues(typeof(Stage)).Cast<int>().Max() + 1;
        
        public enum Op
        {
            None,
            Set,
            Multiply,
            Add
        }

        //NOTE!!! NEVER CHANGE THESE VALUES! Only append the new ones
        public enum Stage
        {
            Base = 0,
            Class = 1,
            Level = 2,
            EquipmentType = 3,
            EquipmentInstance = 4
        }
    }
}
