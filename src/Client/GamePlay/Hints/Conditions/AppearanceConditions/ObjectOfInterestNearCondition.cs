/*
 * Fetches the appearance state's entry for the configured ObjectOfInterest through
 * GetObjectOfInterest and returns that entry's IsNear flag. The attribute's default argument is
 * ObjectOfInterest.None, so a condition built from defaults asks about the None entry.
 */
using Aftermath.Client.GamePlay.Hints.Interfaces;
using Aftermath.Client.GamePlay.Models.Hints;

namespace Aftermath.Client.GamePlay.Hints.Conditions.AppearanceConditions
{
    [Condition(OBJECT_OF_INTEREST, ObjectOfInterest.None)]
    public class ObjectOfInterestNearCondition : BaseCondition
    {
        private const string OBJECT_OF_INTEREST = "ObjectOfInterestNear";

        private readonly ObjectOfInterest _objectOfInterest;

        public ObjectOfInterestNearCondition(ObjectOfInterest objectOfInterest)
        {
            _objectOfInterest = objectOfInterest;
        }

        protected override bool CheckOnCompleted(IHintContext context)
        {
            return context.AppearanceHintsStateModel.GetObjectOfInterest(_objectOfInterest).IsNear;
        }
    }
}
