/*
 * Tutorial slide count and the index currently shown.
 */
namespace Aftermath.Client.Models
{
    public sealed class TutorialModel
    {
        public int SlideCount;
        public int SlideIndex;
    }
}
