/*
 * Renders a reflection map from a camera that is kept disabled and drawn only on demand.
 * RenderPrepass points the camera at the given texture, renders once, then blurs the result in
 * place with a Gaussian blur shader. The properties expose the square world area the orthographic
 * view covers, along with the camera's forward direction and position as the reflection plane.
 */
using UnityEngine;

namespace Assets.Aftermath.Code.Graphics
{
    [ExecuteInEditMode]
    [RequireComponent(typeof(Camera))]
    public class TrueReflectionPrepass : MonoBehaviour
    {
        private Camera _thisCamera = null;

        public Camera Camera
        {
            get
            {
                // Looked up on first access and cached for all later uses.
                if (!_thisCamera)
                {
                    _thisCamera = GetComponent<Camera>();
                }

                return _thisCamera;
            }
        }

        public Vector4 ReflectionMapCoords
        {
            get
            {
                // x and y are the lower corner of a square centred on the transform's x and z, and
                // z and w are its size; orthographicSize 10 at position (5, 0, 5) gives (-5, -5,
                // 20, 20).
                return new Vector4(transform.position.x - Camera.orthographicSize,
                                   transform.position.z - Camera.orthographicSize,
                                   Camera.orthographicSize * 2.0f,
                                   Camera.orthographicSize * 2.0f);
            }
        }

        public Vector3 ReflectionMapPlaneNormal
        {
            get { return Camera.transform.forward; }
        }

        public Vector3 ReflectionMapPlanePoint
        {
            get { return Camera.transform.position; }
        }

        private void OnEnable()
        {
            // Disabled so Unity does not render it each frame and only RenderPrepass draws it; an
            // aspect of 1 matches the square area in ReflectionMapCoords.
            Camera.enabled = false;
            Camera.aspect = 1.0f;
            Camera.clearFlags = CameraClearFlags.SolidColor;
            Camera.backgroundColor = Color.black;
        }

        private void SubsampleAndBlur(RenderTexture rt, int numBlurPasses, Material gaussianBlurMaterial)
        {
            var gaussianTempRT = RenderTexture.GetTemporary(rt.width * 3 / 4, rt.height, 0, rt.format);
            var gaussianTempRT2 = RenderTexture.GetTemporary(rt.width, rt.height * 3 / 4, 0, rt.format);
            var subsampledGaussianTempRT = RenderTexture.GetTemporary(rt.width * 3 / 4, rt.height * 3 / 4, 0, rt.format);

            // Each pass blurs vertically, then horizontally twice, then vertically, stepping
            // through reduced sizes and ending back in rt; a 512x512 target goes through 384x512,
            // 384x384 and 512x384.
            for (var pass = 0; pass < numBlurPasses; ++pass)
            {
                Shader.SetGlobalTexture(Uniforms._MainTex, rt);
                Shader.SetGlobalVector(Uniforms._BlurDirection, Vector3.up);
                UnityEngine.Graphics.Blit(rt, gaussianTempRT, gaussianBlurMaterial, 0);
                
                Shader.SetGlobalTexture(Uniforms._MainTex, gaussianTempRT);
                Shader.SetGlobalVector(Uniforms._BlurDirection, Vector3.right);
                UnityEngine.Graphics.Blit(gaussianTempRT, subsampledGaussianTempRT, gaussianBlurMaterial, 0);

                Shader.SetGlobalTexture(Uniforms._MainTex, subsampledGaussianTempRT);
                Shader.SetGlobalVector(Uniforms._BlurDirection, Vector3.right);
                UnityEngine.Graphics.Blit(subsampledGaussianTempRT, gaussianTempRT2, gaussianBlurMaterial, 0);

                Shader.SetGlobalTexture(Uniforms._MainTex, gaussianTempRT2);
                Shader.SetGlobalVector(Uniforms._BlurDirection, Vector3.up);
                UnityEngine.Graphics.Blit(gaussianTempRT2, rt, gaussianBlurMaterial, 0);
            }

            // Temporaries are returned to the pool only after all passes, so every pass reuses the
            // same three.
            RenderTexture.ReleaseTemporary(gaussianTempRT);
            RenderTexture.ReleaseTemporary(gaussianTempRT2);
            RenderTexture.ReleaseTemporary(subsampledGaussianTempRT);
        }

        public void RenderPrepass(RenderTexture reflectionMap, int numBlurPasses)
        {
            // Previous contents are not needed because the camera clears to black before drawing.
            reflectionMap.DiscardContents();

            Camera.targetTexture = reflectionMap;
            Camera.Render();
            // Reset so the camera stops targeting the reflection map after this render.
            Camera.targetTexture = null;
            
            // A new blur material is made on every call and destroyed immediately after the blur.
            var gaussianBlurMaterial = new Material(Resources.Load<Shader>("Shaders/GaussianBlur"));
            SubsampleAndBlur(reflectionMap, numBlurPasses, gaussianBlurMaterial);
            DestroyImmediate(gaussianBlurMaterial);
        }

        private static class Uniforms
        {
            internal static readonly int _MainTex = Shader.PropertyToID("_MainTex");
            internal static readonly int _BlurDirection = Shader.PropertyToID("_BlurDirection");
        }
    }
}
