/*
 * Tutorial predicate whose result is the IsGrenadesUnlocked extension's answer for the session
 * model, so a slide can depend on grenade unlocking.
 */
using Aftermath.Client.Models;
using Aftermath.Client.Models.Extensions;
using UnityEngine;

namespace Aftermath.ClientConfigs.TutorialPredictions
{
    [CreateAssetMenu(fileName = "WhenGrenadesUnlocked", menuName = "Configs/Tutorial Slide Predicate/When Grenades Unlocked")]
    public sealed class WhenGrenadesUnlocked : TutorialSlidePredicate
    {
        public override bool Compute(TutorialSlideContext context)
        {
            return context.SessionModel.IsGrenadesUnlocked();
        }
    }
}
