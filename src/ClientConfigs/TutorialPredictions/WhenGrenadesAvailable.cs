/*
 * Tutorial predicate whose result is the IsGrenadesAvailable extension's answer for the session
 * model, so a slide can depend on grenade availability.
 */
using Aftermath.Client.Models;
using Aftermath.Client.Models.Extensions;
using UnityEngine;

namespace Aftermath.ClientConfigs.TutorialPredictions
{
    [CreateAssetMenu(fileName = "WhenGrenadesAvailable", menuName = "Configs/Tutorial Slide Predicate/When Grenades Available")]
    public sealed class WhenGrenadesAvailable : TutorialSlidePredicate
    {
        public override bool Compute(TutorialSlideContext context)
        {
            return context.SessionModel.IsGrenadesAvailable();
        }
    }
}
