/*
 * Tutorial predicate that returns true without reading the context, so a slide that uses it always
 * meets this condition.
 */
using UnityEngine;
using Aftermath.Client.Models;

namespace Aftermath.ClientConfigs.TutorialPredictions
{
    [CreateAssetMenu(fileName = "Always", menuName = "Configs/Tutorial Slide Predicate/Always")]
    public sealed class Always : TutorialSlidePredicate
    {
        public override bool Compute(TutorialSlideContext context)
        {
            return true;
        }
    }
}
