/*
 * Holds only when the state model's played class equals the configured string exactly; C# string
 * equality is ordinal and case-sensitive.
 */
using Aftermath.Client.GamePlay.Hints.Interfaces;

namespace Aftermath.Client.GamePlay.Hints.Conditions.AppearanceConditions
{
    [Condition("CertainClass", "")]
    public class CertainClassCondition : BaseCondition
    {
        private readonly string _classType;
        
        public CertainClassCondition(string classType)
        {
            _classType = classType;
        }
        
        protected override bool CheckOnCompleted(IHintContext context)
        {
            return context.AppearanceHintsStateModel.PlayedClass == _classType;
        }
    }
}
