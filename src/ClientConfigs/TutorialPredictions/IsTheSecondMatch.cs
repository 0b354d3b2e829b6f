/*
 * True only when the stored total game count is exactly 1, so this holds for one stage of the
 * count alone.
 */
using Aftermath.Client.Models;
using UnityEngine;

namespace Aftermath.ClientConfigs.TutorialPredictions
{
    [CreateAssetMenu(fileName = "IsTheSecondMatch", menuName = "Configs/Tutorial Slide Predicate/Is The Second Match")]
    public class IsTheSecondMatch : TutorialSlidePredicate
    {
        public override bool Compute(TutorialSlideContext context)
        {
            return context.StorageHintData.TotalGames == 1;
        }
    }
}
