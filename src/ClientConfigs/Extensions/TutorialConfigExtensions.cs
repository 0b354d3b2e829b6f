/*
 * Extension helpers that scan a tutorial config's slides by index, in ascending order, against a
 * context.
 */
using Aftermath.Client.Models;
using System.Collections.Generic;

namespace Aftermath.ClientConfigs.Extensions
{
  public static class TutorialConfigExtensions
  {
    /// <summary>
    /// Appends the matching indices to the caller's list without clearing it first.
    /// </summary>
    public static void GetAvailableSlides(this TutorialConfig config, TutorialSlideContext context, List<int> slides)
    {
      for (var slide = 0; slide < config.SlideCount; slide++)
      {
        if (config.IsSlideAvailable(slide, context))
        {
          slides.Add(slide);
        }
      }
    }

    /// <summary>
    /// The lowest matching index wins; -1 means no slide matched.
    /// </summary>
    public static int GetSlideForForcedShow(this TutorialConfig config, TutorialSlideContext context)
    {
      for (var slide = 0; slide < config.SlideCount; slide++)
      {
        if (config.IsSlideWillBeForcedShown(slide, context))
        {
          return slide;
        }
      }

      return -1;
    }
  }
}
