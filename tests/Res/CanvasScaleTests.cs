/*
 * Checks how CanvasScaleAjuster changes a CanvasScaler's reference resolution for a given screen
 * size. It fakes the screen size, builds a throwaway canvas and reads the resolution back.
 */
using Solvovel.UI.Utility.CanvasScale;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Res
{
    [Collection("Engine")]
    public class CanvasScaleTests
    {
        private static Vector2 ReferenceResolutionOn(int screenWidth, int screenHeight)
        {
            // Screen size is global, so the finally block restores it for the other tests in the
            // collection.
            int oldWidth = Screen.width, oldHeight = Screen.height;
            Screen.width = screenWidth;
            Screen.height = screenHeight;
            var canvas = new GameObject("Canvas");
            try
            {
                // The object stays inactive while both components are added, so the adjuster's
                // start-up code runs only on activation, after the 1920x1080 reference has been
                // set.
                canvas.SetActive(false);
                canvas.AddComponent<CanvasScaler>().referenceResolution = new Vector2(1920f, 1080f);
                canvas.AddComponent<CanvasScaleAjuster>();
                canvas.SetActive(true);
                return canvas.GetComponent<CanvasScaler>().referenceResolution;
            }
            finally
            {
                Object.Destroy(canvas);
                Screen.width = oldWidth;
                Screen.height = oldHeight;
            }
        }

        [Fact]
        public void AScreenWiderThanTheReferenceWidensTheReferenceResolution()
        {
            var resolution = ReferenceResolutionOn(2436, 1125);
            // 2436 x 1125 is wider than 16:9, so the height stays 1080 and the width becomes 1080
            // x 2436 / 1125 = 2338.56, with the fraction dropped to give 2338.
            Assert.Equal(2338f, resolution.x);
            Assert.Equal(1080f, resolution.y);
        }

        [Fact]
        public void ANarrowerScreenKeepsTheReferenceResolution()
        {
            // 1024 x 768 is 4:3, narrower than 16:9, so the reference resolution is left
            // unchanged.
            var resolution = ReferenceResolutionOn(1024, 768);
            Assert.Equal(new Vector2(1920f, 1080f), resolution);
        }
    }
}
