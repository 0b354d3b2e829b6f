using UnityEngine;

namespace Assets.Aftermath.Code.Graphics
{
    /// <summary>
    /// Keeps the object turned towards the main camera.
    /// </summary>
    public class Billboard : MonoBehaviour
    {
        private void LateUpdate()
        {
            var camera = Camera.main;
            if (camera == null)
            {
                return;
            }

            transform.rotation = camera.transform.rotation;
        }
    }
}
