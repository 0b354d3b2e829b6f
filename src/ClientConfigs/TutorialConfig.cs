/*
 * Lists tutorial slides in an unkeyed table read by index. Each slide carries a name, a prefab
 * path and two predicate assets. Availability and forced display are decided by running those
 * predicates against a TutorialSlideContext, so the rules live in separate assets rather than in
 * this class.
 */
using UnityEngine;

namespace Aftermath.ClientConfigs
{
    [CreateAssetMenu(fileName = "TutorialConfig", menuName = "Configs/Tutorial Config")]
    public class TutorialConfig : Table<TutorialSlideInfo>
    {
        /// <summary>
        /// Composite format string whose {0} is filled by whatever code formats it.
        /// </summary>
        public const string TutorialSlidePrefabKey = "TutorialSlide_{0}";

        public const int FirstMatch = 0;
        public const int SecondMatch = 1;
        public const string SetMatchesWhenSeenBasis = "aiming_assist";
        
        public int SlideCount => GetRowCount();
        
        public string GetSlideName(int slideIndex) => GetRow(slideIndex).Name;
        public string GetSlideViewPrefabPath(int slideIndex) => GetRow(slideIndex).PrefabPath;

        /// <summary>
        /// slideIndex must lie in 0..SlideCount-1. The slide's Availability asset must be assigned,
        /// or the call throws NullReferenceException.
        /// </summary>
        public bool IsSlideAvailable(int slideIndex, Client.Models.TutorialSlideContext context)
        {
            return GetRow(slideIndex).Availability.Compute(context);
        }

        /// <summary>
        /// Uses the slide's ForcedShow predicate, which is evaluated on its own and separately from
        /// Availability.
        /// </summary>
        public bool IsSlideWillBeForcedShown(int slideIndex, Client.Models.TutorialSlideContext context)
        {
            return GetRow(slideIndex).ForcedShow.Compute(context);
        }
    }

    [System.Serializable]
    public class TutorialSlideInfo : Row
    {
        public string Name;
        public string PrefabPath;
        public ClientConfigs.TutorialPredictions.TutorialSlidePredicate Availability;
        public ClientConfigs.TutorialPredictions.TutorialSlidePredicate ForcedShow;
    }
}
