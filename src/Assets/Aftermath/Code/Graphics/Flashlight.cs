/*
 * Renders a flashlight by driving the required Projector (the lit cone) and LineRenderer (a
 * visible light ray), each with its own material created in OnEnable from a shader loaded through
 * Resources. Update rebakes a top-down shadow texture from the ObstacleMap singleton into a square
 * around the beam. When no ObstacleMap exists, Update gives both materials a black texture and
 * zero coordinates instead. LateUpdate then pushes the serialized light settings into the
 * projector and into both materials. The public setters only store values, and those values reach
 * the shaders on the next Update or LateUpdate.
 */
using UnityEngine;

namespace Assets.Aftermath.Code.Graphics
{
    /// <summary>
    /// Deferred flashlight rendering
    /// </summary>
    [ExecuteInEditMode]
    [RequireComponent(typeof(Projector))]
    [RequireComponent(typeof(LineRenderer))]
    public class Flashlight : MonoBehaviour
    {
        /// <summary>
        /// Property IDs are looked up once per class load, so each name here must match the shader
        /// property exactly or the Set calls silently write to an unused property.
        /// </summary>
        private static class Uniforms /* Cache the property IDs of all the uniforms used in the shaders */
        {
            internal static readonly int _LightColor = Shader.PropertyToID("_LightColor");
            internal static readonly int _LightAngle = Shader.PropertyToID("_LightAngle");
            internal static readonly int _LightIntensity = Shader.PropertyToID("_LightIntensity");
            internal static readonly int _LightPosition = Shader.PropertyToID("_LightPosition");
            internal static readonly int _LightDirection = Shader.PropertyToID("_LightDirection");
            internal static readonly int _LightDistance = Shader.PropertyToID("_LightDistance");
            internal static readonly int _LightAttenuation = Shader.PropertyToID("_LightAttenuation");
            internal static readonly int _LightFade = Shader.PropertyToID("_LightFade");
            internal static readonly int _ShadowTexture = Shader.PropertyToID("_ShadowTexture");
            internal static readonly int _ShadowCoords = Shader.PropertyToID("_ShadowCoords");
            internal static readonly int _RayFadeInStartDist = Shader.PropertyToID("_RayFadeInStartDist");
            internal static readonly int _RayFadeInStopDist = Shader.PropertyToID("_RayFadeInStopDist");
            internal static readonly int _RayFadeOutStartDist = Shader.PropertyToID("_RayFadeOutStartDist");
            internal static readonly int _RayFadeOutStopDist = Shader.PropertyToID("_RayFadeOutStopDist");
            internal static readonly int _RayFadeOutStartAngle = Shader.PropertyToID("_RayFadeOutStartAngle");
            internal static readonly int _RayFadeOutStopAngle = Shader.PropertyToID("_RayFadeOutStopAngle");
        }

        /// <summary>
        /// Cached in Awake and used every frame, so Awake must have run before OnEnable, Update or
        /// LateUpdate touch them.
        /// </summary>
        private Transform               _transform;
        private Projector               _projector;
        private LineRenderer            _lineRenderer;
        /// <summary>
        /// Both materials are created in OnEnable and destroyed only in OnDestroy.
        /// </summary>
        private Material                _projectorMaterial;
        private Material                _lineRendererMaterial;
        /// <summary>
        /// Created lazily in Update, and only while an ObstacleMap exists.
        /// </summary>
        private RenderTexture           _shadowTexture;

        [SerializeField]
        private Color                   _lightColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);

        [SerializeField]
        private float                   _lightAngle = 30.0f;

        [SerializeField]
        private float                   _lightIntensity = 3.0f;

        [SerializeField]
        private float                   _lightDistance = 10.0f;

        [SerializeField]
        private float                   _lightAttenuation = 1.0f;

        [SerializeField]
        private float                   _lightFade = 0.5f;

        /// <summary>
        /// In degrees: it widens the projector's field of view and tilts only the projector's spot
        /// direction, not the ray's.
        /// </summary>
        [SerializeField]
        private float                   _lightInclination = 5.0f;

        [Header("Light ray"), SerializeField, Range(0.0f, 2.5f)]
        private float                   _rayFadeInStartDist = 0.25f;

        [SerializeField, Range(1.25f, 5.0f)]
        private float                   _rayFadeInStopDist = 1.5f;

        [SerializeField, Range(0.0f, 2.5f)]
        private float                   _rayFadeOutStartDist = 0.125f;

        [SerializeField, Range(1.25f, 5.0f)]
        private float                   _rayFadeOutStopDist = 2.125f;

        [SerializeField, Range(0.0f, 1.0f)]
        private float                   _rayFadeOutStartAngle = 0.707f;

        [SerializeField, Range(0.0f, 1.0f)]
        private float                   _rayFadeOutStopAngle = 1.0f;

        /// <summary>
        /// With ExecuteInEditMode this also runs in the editor, so the component references exist
        /// before OnEnable assigns materials.
        /// </summary>
        private void Awake()
        {
            _transform = transform;
            _projector = GetComponent<Projector>();
            _lineRenderer = GetComponent<LineRenderer>();
        }

        private void OnDestroy()
        {
            if (_shadowTexture)
            {
                _shadowTexture.Release();
                _shadowTexture = null;
            }
            if (_projectorMaterial)
            {
                // Destroy is deferred and not allowed outside play mode, so edit-mode teardown has
                // to use DestroyImmediate.
                if (Application.isPlaying) Destroy(_projectorMaterial); else DestroyImmediate(_projectorMaterial);
                _projectorMaterial = null;
            }
            if (_lineRendererMaterial)
            {
                if (Application.isPlaying) Destroy(_lineRendererMaterial); else DestroyImmediate(_lineRendererMaterial);
                _lineRendererMaterial = null;
            }
        }

        private void OnEnable()
        {
            // OnEnable runs again after every disable and enable, so the checks stop a second
            // material being created each time.
            if (!_projectorMaterial)
            {
                _projectorMaterial = new Material(Resources.Load<Shader>("Shaders/Flashlight"));
                // HideAndDontSave keeps the material out of the hierarchy and out of saved scenes,
                // which is why OnDestroy must free it by hand.
                _projectorMaterial.hideFlags = HideFlags.HideAndDontSave;
            }
            if (!_lineRendererMaterial)
            {
                _lineRendererMaterial = new Material(Resources.Load<Shader>("Shaders/LightRay"));
                _lineRendererMaterial.hideFlags = HideFlags.HideAndDontSave;
            }

            // Fixes a strange Unity bug where an object's material is not serialized for transform types
            _projector.material = _projectorMaterial;
            _lineRenderer.material = _lineRendererMaterial;
        }

        private void Update()
        {
            // Update the line renderer (Should never need to do this, but it was wiping the component positions in the demo scene)
            _lineRenderer.SetPosition(0, _transform.position + _transform.forward*0.0f);
            // The ray always spans from the light's position to 2.5 world units along its forward
            // axis.
            _lineRenderer.SetPosition(1, _transform.position + _transform.forward*2.5f);

            // Update the shadow texture
            ObstacleMap obstacleMap = ObstacleMap.Instance;
            // A Unity object converts to false when null or destroyed, so a removed ObstacleMap
            // falls through to the else branch.
            if (obstacleMap)
            {
                // Create the shadow texture on demand
                if (!_shadowTexture)
                {
                    _shadowTexture = new RenderTexture(256, 256, 0, RenderTextureFormat.ARGB32);
                }

                // Calculate the rectangular bounds of the light area
                Vector2 lightDirection                      = Vector2.zero;
                // Drops the vertical component to work in the XZ plane; a light pointing straight
                // up or down gives a zero vector, which Normalize leaves at zero.
                lightDirection.Set(_transform.forward.x, _transform.forward.z);
                lightDirection.Normalize();

                Vector2 lightPosition                       = Vector2.zero;
                lightPosition.Set(_transform.position.x, _transform.position.z);

                // The square has side _lightDistance and is centred halfway along the beam; for a
                // light at (0,0) facing (1,0) with distance 10, the centre is (5,0), min is (0,-5)
                // and max is (10,5).
                Vector2 shadowMapCenter                     = lightPosition + lightDirection*_lightDistance/2.0f;
                Vector2 shadowMapMin                        = Vector2.zero;
                shadowMapMin.Set(shadowMapCenter.x - _lightDistance/2.0f, shadowMapCenter.y - _lightDistance/2.0f);
                Vector2 shadowMapMax                        = Vector2.zero;
                shadowMapMax.Set(shadowMapCenter.x + _lightDistance/2.0f, shadowMapCenter.y + _lightDistance/2.0f);

                // Bake the new shadow texture
                obstacleMap.RenderObstacleShadows(_shadowTexture, shadowMapMin, shadowMapMax, lightPosition, lightDirection);

                // Update the shader shadow texture uniforms
                Vector4 shadowMapMinMaxXYWH                 = Vector4.zero;
                // Packs the min corner and the size; the example gives (0,-5,10,10), and width and
                // height always equal _lightDistance.
                shadowMapMinMaxXYWH.Set(shadowMapMin.x, shadowMapMin.y, shadowMapMax.x - shadowMapMin.x, shadowMapMax.y - shadowMapMin.y);
                // Both shaders read the same texture and rectangle, so the cone and the ray are
                // shadowed by the same obstacles.
                _projectorMaterial.SetTexture(Uniforms._ShadowTexture, _shadowTexture);
                _projectorMaterial.SetVector(Uniforms._ShadowCoords, shadowMapMinMaxXYWH);
                _lineRendererMaterial.SetTexture(Uniforms._ShadowTexture, _shadowTexture);
                _lineRendererMaterial.SetVector(Uniforms._ShadowCoords, shadowMapMinMaxXYWH);
            }

            // Disable the shadow if there is no valid obstacle map
            else
            {
                // A black texture with a zero rectangle keeps both shaders bound to valid values
                // when there is no map.
                _projectorMaterial.SetTexture(Uniforms._ShadowTexture, Texture2D.blackTexture);
                _projectorMaterial.SetVector(Uniforms._ShadowCoords, Vector4.zero);
                _lineRendererMaterial.SetTexture(Uniforms._ShadowTexture, Texture2D.blackTexture);
                _lineRendererMaterial.SetVector(Uniforms._ShadowCoords, Vector4.zero);
            }
        }

        private void LateUpdate()
        {
            // Update the projector properties
            _projector.fieldOfView = (_lightAngle + _lightInclination)*2.0f;
            // Limits the projection to the light's reach, matching the distance uniform and the
            // shadow square.
            _projector.farClipPlane = _lightDistance;

            // Update the inclination matrix
            Vector3 spotDirection = _transform.forward;
            // Rotating forward about the light's right axis by a positive angle pitches it
            // downward, so the spot lands slightly below where the transform points.
            spotDirection = Matrix4x4.TRS(Vector3.zero, Quaternion.AngleAxis(_lightInclination, _transform.right), Vector3.one).MultiplyVector(spotDirection);
            spotDirection.Normalize();

            // Update the light shader uniforms
            _projectorMaterial.SetColor(Uniforms._LightColor, _lightColor);
            _projectorMaterial.SetFloat(Uniforms._LightAngle, _lightAngle);
            _projectorMaterial.SetFloat(Uniforms._LightIntensity, _lightIntensity);
            _projectorMaterial.SetVector(Uniforms._LightPosition, _transform.position);
            _projectorMaterial.SetVector(Uniforms._LightDirection, spotDirection);
            _projectorMaterial.SetFloat(Uniforms._LightDistance, _lightDistance);
            _projectorMaterial.SetFloat(Uniforms._LightAttenuation, _lightAttenuation);
            _projectorMaterial.SetFloat(Uniforms._LightFade, _lightFade);

            // Update the light ray shader uniforms
            _lineRendererMaterial.SetColor(Uniforms._LightColor, Color.Lerp(_lightColor, Color.black, 0.5f));
            _lineRendererMaterial.SetFloat(Uniforms._LightAngle, _lightAngle);
            _lineRendererMaterial.SetFloat(Uniforms._LightIntensity, _lightIntensity);
            _lineRendererMaterial.SetVector(Uniforms._LightPosition, _transform.position);
            // The ray uses the unrotated forward, so it follows the line renderer's endpoints
            // rather than the tilted spot.
            _lineRendererMaterial.SetVector(Uniforms._LightDirection, _transform.forward);
            _lineRendererMaterial.SetFloat(Uniforms._RayFadeInStartDist, _rayFadeInStartDist);
            _lineRendererMaterial.SetFloat(Uniforms._RayFadeInStopDist, _rayFadeInStopDist);
            _lineRendererMaterial.SetFloat(Uniforms._RayFadeOutStartDist, _rayFadeOutStartDist);
            _lineRendererMaterial.SetFloat(Uniforms._RayFadeOutStopDist, _rayFadeOutStopDist);
            _lineRendererMaterial.SetFloat(Uniforms._RayFadeOutStartAngle, _rayFadeOutStartAngle);
            _lineRendererMaterial.SetFloat(Uniforms._RayFadeOutStopAngle, _rayFadeOutStopAngle);
        }

        /// <summary>
        /// Only stores the value; projector and shader uniforms pick it up in LateUpdate.
        /// </summary>
        public void SetColor(Color color)
        {
            _lightColor = color;
        }

        public void SetAngle(float angle)
        {
            _lightAngle = angle;
        }

        public void SetDistance(float distance)
        {
            // Besides the far clip plane and uniform, this also resizes the shadow square on the
            // next Update.
            _lightDistance = distance;
        }
    }
}
