/*
 * Passes only when the player's current class equals Class and exactly CountMatches matches with
 * that class have been played since the basis slides were shown. The basis count is recorded per
 * class in the hint storage.
 */
using Aftermath.Client.Models;
using UnityEngine;

namespace Aftermath.ClientConfigs.TutorialPredictions
{
    [CreateAssetMenu(fileName = "IsNMatchesForClassAfterBasis", menuName = "Configs/Tutorial Slide Predicate/Is N Matches For Class After Basis")]
    public class IsNMatchesForClassAfterBasis : TutorialSlidePredicate
    {
        public string Class;
        public int CountMatches;

        public override bool Compute(TutorialSlideContext context)
        {
            if (context.SessionModel.Character.ClassId.Value != Class)
            {
                return false;
            }

            // With no recorded basis the predicate fails. Otherwise, a basis of 3, a total of 5
            // and a CountMatches of 2 give true, but a total of 6 gives false, because the check
            // is for exact equality.
            if (context.StorageHintData.CountGamesWhenShownBasisSlides.TryGetValue(Class, out var basis))
            {
                context.StorageHintData.MatchesPlayedByClass.TryGetValue(Class, out var total);

                return total - basis == CountMatches;
            }

            return false;
        }
    }
}
