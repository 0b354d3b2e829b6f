// Stand-in for the iOS safe-area plugin (ThirdParty.IosSafeAreaPlugin): there is no device notch
// here, so the safe area is the whole screen.
using UnityEngine;

namespace ThirdParty.IosSafeAreaPlugin
{
    public static class SafeArea
    {
        public static Rect GetArea()
        {
            return new Rect(0f, 0f, Screen.width, Screen.height);
        }
    }
}
