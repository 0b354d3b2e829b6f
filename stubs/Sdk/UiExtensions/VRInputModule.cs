// Stand-in for Unity UI Extensions' UnityEngine.UI.Extensions.VRInputModule: the input module a VR
// cursor drives. It keeps the cursor position and the object under the cursor, and counts
// submits on it.
namespace UnityEngine.UI.Extensions
{
    public class VRInputModule : MonoBehaviour
    {
        public static Vector3 cursorPosition;

        public static GameObject targetObject { get; private set; }

        public static GameObject lastSubmitted { get; private set; }

        public static void PointerEnter(GameObject obj)
        {
            targetObject = obj;
        }

        public static void PointerExit(GameObject obj)
        {
            if (targetObject == obj)
            {
                targetObject = null;
            }
        }

        public static void PointerSubmit(GameObject obj)
        {
            lastSubmitted = obj;
        }
    }
}
