/*
 * True only when the stored total game count is 0, so a slide gated by it shows before any match
 * has been recorded.
 */
using Aftermath.Client.Models;
using UnityEngine;

namespace Aftermath.ClientConfigs.TutorialPredictions
{
    [CreateAssetMenu(fileName = "IsTheFirstMatch", menuName = "Configs/Tutorial Slide Predicate/Is The First Match")]
    public class IsTheFirstMatch : TutorialSlidePredicate
    {
        public override bool Compute(TutorialSlideContext context)
        {
            return context.StorageHintData.TotalGames == 0;
        }
    }
}
