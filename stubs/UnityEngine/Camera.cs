// Stand-in for the game engine's UnityEngine.Camera: keeps its settings and does real projection maths; Render()
// draws nothing and is only counted (no registry serves the engine).
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Derives view and projection matrices from the transform and settings to map points between
    /// world, viewport and screen.
    /// </summary>
    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                return GameObject.Live.Where(g => g.activeInHierarchy && g.CompareTag("MainCamera"))
                    .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
            }
        }

        /// <summary>
        /// Returns main, whereas Unity's Camera.current is the camera now rendering.
        /// </summary>
        public static Camera current { get { return main; } }

        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float depth { get; set; }
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
        public RenderTexture targetTexture { get; set; }
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
        internal int RenderCount;

        public int pixelWidth { get { return targetTexture != null ? targetTexture.width : (int)(Screen.width * rect.width); } }
        public int pixelHeight { get { return targetTexture != null ? targetTexture.height : (int)(Screen.height * rect.height); } }
        /// <summary>
        /// The setter is ignored, unlike Unity, where setting aspect overrides the screen-derived
        /// ratio.
        /// </summary>
        public float aspect { get { return pixelHeight == 0 ? 1f : (float)pixelWidth / pixelHeight; } set { } }

        public Matrix4x4 worldToCameraMatrix
        {
            get { return Matrix4x4.Scale(new Vector3(1f, 1f, -1f)) * transform.worldToLocalMatrix; }
        }

        public Matrix4x4 projectionMatrix
        {
            get
            {
                if (orthographic)
                {
                    float w = orthographicSize * aspect;
                    return Matrix4x4.Ortho(-w, w, -orthographicSize, orthographicSize, nearClipPlane, farClipPlane);
                }
                return Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane);
            }
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var view = worldToCameraMatrix.MultiplyPoint(position);
            var clip = projectionMatrix * new Vector4(view.x, view.y, view.z, 1f);
            float w = clip.w == 0f ? 1f : clip.w;
            return new Vector3((clip.x / w + 1f) * 0.5f, (clip.y / w + 1f) * 0.5f, -view.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var v = WorldToViewportPoint(position);
            return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
        }

        /// <summary>
        /// Orthographic: viewport x and y are ignored, giving a point on the forward axis; Unity
        /// offsets it across the view.
        /// </summary>
        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            var inv = (projectionMatrix * worldToCameraMatrix).inverse;
            var ndc = new Vector3(position.x * 2f - 1f, position.y * 2f - 1f, 0f);
            var near = inv.MultiplyPoint(new Vector3(ndc.x, ndc.y, -1f));
            var far = inv.MultiplyPoint(new Vector3(ndc.x, ndc.y, 1f));
            var dir = (far - near).normalized;
            return transform.position + dir * (position.z / Mathf.Max(1E-6f, Vector3.Dot(dir, transform.forward)));
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewportToWorldPoint(new Vector3(position.x / pixelWidth, position.y / pixelHeight, position.z));
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            var p = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            return new Ray(orthographic ? p : transform.position, orthographic ? transform.forward : p - transform.position);
        }

        public void Render() { RenderCount++; }
    }
}
