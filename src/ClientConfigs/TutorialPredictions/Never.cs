/*
 * Tutorial predicate that returns false without reading the context, so this condition is never
 * met for any slide.
 */
using UnityEngine;
using Aftermath.Client.Models;

namespace Aftermath.ClientConfigs.TutorialPredictions
{
    [CreateAssetMenu(fileName = "Never", menuName = "Configs/Tutorial Slide Predicate/Never")]
    public sealed class Never : TutorialSlidePredicate
    {
        public override bool Compute(TutorialSlideContext context)
        {
            return false;
        }
    }
}
