/*
 * Base asset for tutorial slide conditions. Each subclass answers one yes-or-no question about the
 * given context.
 */
using Aftermath.Client.Models;
using UnityEngine;

namespace Aftermath.ClientConfigs.TutorialPredictions
{
    public abstract class TutorialSlidePredicate : ScriptableObject
    {
        public abstract bool Compute(TutorialSlideContext context);
    }
}
