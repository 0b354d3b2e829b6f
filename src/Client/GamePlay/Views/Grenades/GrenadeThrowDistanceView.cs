/*
 * Draws the predicted arc of a grenade throw from this object's transform. The visuals are a line
 * through sampled points, a quad at the impact point, a quad sized to the effect radius at the
 * landing point and an icon for the grenade type. ShowDistance activates the visuals once and then
 * recomputes everything on each call. ComputeTrajectoryPoints simulates the flight,
 * PerformCollisionDetection trims the points against the ground plane and level colliders, and
 * UpdateDistance pushes the result into the LineRenderer and the quads. The quads are created in
 * Awake outside the hierarchy and destroyed in OnDestroy; Hide deactivates all visuals.
 */
using UnityEngine;

namespace Aftermath.Client.GamePlay.Views.Grenades
{
    /// <summary>
    /// Класс, отвечающий за отображение предполагаемой траектории гранаты
    /// </summary>
    public class GrenadeThrowDistanceView : MonoBehaviour
    {
        /// <summary>
        /// Варианты способа расчёта ориентации билборада
        /// </summary>
        public enum BilldoardOrientation
        {
            Horizontal = 0, // Горизонтальный билборд
            ViewerDependent = 1, // Повернут к камере
        }
        
        /// <summary>
        /// Варианты отображения иконки у конца траектории
        /// </summary>
        public enum GrenadeEffect
        {
            /// <summary>
            /// Barrier and Healing get their own icon material; Explosive and any other value fall
            /// back to the explosive material in UpdateDistance.
            /// </summary>
            Explosive = 0,
            Barrier = 1,
            Healing = 2,
        }
        
        /// <summary>
        /// Sets both the trajectory array length and the full LineRenderer point count in Awake; at
        /// least two are needed because the code reads the last two points.
        /// </summary>
        [SerializeField] private int _numVertices = 16; // Количество точек для отрисовки траектории
        [SerializeField] private Material _trajectoryMaterial; // Материал для анимации траектории
        /// <summary>
        /// Divisor of the trajectory length for texture tiling: with 0.5, a 10 m arc tiles the
        /// texture 20 times, so the pattern keeps the same density at any range.
        /// </summary>
        [SerializeField, Range(0.0f, 1.0f)] private float _trajectoryTextureScale = 0.5f; // Постоянный коэффициент для равномерной анимации траектории на любом расстоянии
        [SerializeField] private Material _impactPointMaterial; // Материал для квадрата конечной точки
        [SerializeField, Range(0.0f, 1.0f)] private float _impactPointQuadSize = 0.75f; // Размер квадрата конечной точки
        [SerializeField] private Material _explosionRadiusMaterial; // Материал для квадрата радиуса взрыва
        [SerializeField] private Material _explosiveEffectMaterial; // Материал для иконки взрывного броска конечной точки
        [SerializeField] private Material _barrierEffectMaterial; // Материал для иконки установки барьера в конечной точке
        [SerializeField] private Material _healingEffectMaterial; // Материал для иконки установки зоны лечения в конечной точке
        [SerializeField, Range(0.0f, 2.0f)] private float _effectIconQuadSize = 0.75f; // Размер квадрата иконки
        [SerializeField] private BilldoardOrientation _effectIconOrientation = BilldoardOrientation.ViewerDependent; // Способ ориентации иконки
        [SerializeField] private LineRenderer _lineRenderer; // Линия для отображения траектории
        
        private Transform _thisTransform; // Трансформ текущего объекта
        private GameObject _impactPointQuad; // Объект квадрата конечной точки
        private Transform _impactPointTransform; // Трансформ квадрата конечной точки
        private GameObject _explosionRadiusQuad; // Объект квадрата радиуса взрыва
        private Transform _explosionRadiusTransform; // Трансформ квадрата радиуса взрыва
        private GameObject _effectIconQuad; // Объект квадрата иконки
        private Transform _effectIconTransform; // Трансформ квадрата иконки
        private MeshRenderer _effectIconMeshRenderer; // Рендерер квадрата иконки
        
        private Vector3[] _trajectoryPoints = new Vector3[0]; // Точки траектории
        private int _raycastingMask; // Маска слоёв для физического рейкаста
        private RaycastHit _raycastHit = new RaycastHit(); // Результат проверки столкновения с физ геометрией

        /// <summary>
        /// Lets ShowDistance and Hide switch the visuals only when the state changes, not on every
        /// call.
        /// </summary>
        private bool _isEnabled = false; // Состояние включенности
        
        private void Awake()
        {
            _thisTransform = transform;
            _trajectoryPoints = new Vector3[_numVertices];
            _lineRenderer.gameObject.SetActive(false);
            _lineRenderer.positionCount = _numVertices;
            // The line gets its own copy of the material, so setting mainTextureScale on each
            // update leaves the shared asset untouched.
            _lineRenderer.sharedMaterial = Instantiate(_trajectoryMaterial);
            // Only colliders on these two layers stop the predicted arc.
            _raycastingMask = LayerMask.GetMask(new string[]{"LevelGeometry", "Destructible"});
            
            _impactPointQuad = GameObject.CreatePrimitive(PrimitiveType.Quad);
            // The quads are hidden from the hierarchy, not saved and not children of this object,
            // so OnDestroy destroys them explicitly.
            _impactPointQuad.hideFlags = HideFlags.HideAndDontSave;
            _impactPointTransform = _impactPointQuad.transform;
            _impactPointTransform.localScale = Vector3.one * _impactPointQuadSize;
            _impactPointQuad.SetActive(false);
            _impactPointQuad.GetComponent<MeshRenderer>().sharedMaterial = _impactPointMaterial;
            
            _explosionRadiusQuad = GameObject.CreatePrimitive(PrimitiveType.Quad);
            _explosionRadiusQuad.hideFlags = HideFlags.HideAndDontSave;
            _explosionRadiusTransform = _explosionRadiusQuad.transform;
            _explosionRadiusQuad.SetActive(false);
            _explosionRadiusQuad.GetComponent<MeshRenderer>().sharedMaterial = _explosionRadiusMaterial;

            _effectIconQuad = GameObject.CreatePrimitive(PrimitiveType.Quad);
            _effectIconQuad.hideFlags = HideFlags.HideAndDontSave;
            _effectIconTransform = _effectIconQuad.transform;
            _effectIconMeshRenderer = _effectIconQuad.GetComponent<MeshRenderer>();
            _effectIconQuad.SetActive(false);
        }
        
        private void OnDestroy()
        {
            Destroy(_impactPointQuad);
            Destroy(_explosionRadiusQuad);
            Destroy(_effectIconQuad);
        }
        
        /// <summary>
        /// Метод для отображения траектории
        /// </summary>
        public void ShowDistance(Vector3 startOffset, float grenadeRadius, float distance, float angle, float velocity, float gravity, float effectRadius, GrenadeEffect effect)
        {
            // Only the line, icon and radius quad are activated here; UpdateDistance switches on
            // the impact quad, and only when a hit is found.
            if (!_isEnabled)
            {
                _lineRenderer.gameObject.SetActive(true);
                _effectIconQuad.SetActive(true);
                _explosionRadiusQuad.SetActive(true);
                _isEnabled = true;
            }
            UpdateDistance(startOffset, grenadeRadius, distance, angle, velocity, gravity, effectRadius, effect);
        }
        
        /// <summary>
        /// Найти точку пересечения луча с плоскостью
        /// </summary>
        /// <param name="rayOrigin">Начало луча</param>
        /// <param name="rayDirection">Направление луча</param>
        /// <param name="planeNormal">Нормаль плоскости</param>
        /// <param name="planePoint">Точка на плоскости</param>
        /// <returns>Точка пересечения</returns>
        private Vector3 RayPlaneIntersection(Vector3 rayOrigin, Vector3 rayDirection, Vector3 planeNormal, Vector3 planePoint)
        {
            // Solves for t along the ray: t = -dot(n, origin - point) / dot(n, dir). Example: an
            // origin 2 above the plane with dir straight down gives dot values 2 and -1, so t = 2
            // and the result lies on the plane.
            Vector3 diff = rayOrigin - planePoint;
            var prod1 = Vector3.Dot(planeNormal, diff);
            var prod2 = Vector3.Dot(planeNormal, rayDirection);
            var prod3 = prod1 / prod2;
            return rayOrigin + rayDirection * -prod3;
        }
        
        /// <summary>
        /// Вычислить все точки траектории полета гранаты
        /// </summary>
        private void ComputeTrajectoryPoints(Vector3 startOffset, float distance, float angle, float velocity, float gravity)
        {
            // The start point is this transform's position plus startOffset measured along its
            // right, up and forward axes; the throw aims along forward.
            Vector3 throwStart = _thisTransform.position + _thisTransform.right * startOffset.x + _thisTransform.up * startOffset.y + _thisTransform.forward * startOffset.z;
            Vector3 throwEnd = throwStart + _thisTransform.forward * distance;
            var throwDirection = (throwEnd - throwStart).normalized;
            // This axis is perpendicular to forward and world up, so rotating by angle degrees
            // about it tilts the aim within the vertical plane of the throw; velocity then scales
            // the result.
            var throwRotationAxis = Vector3.Cross(throwDirection, Vector3.up).normalized;
            var throwAngleRotation = Quaternion.AngleAxis(angle, throwRotationAxis);
            var throwAngleTransform = Matrix4x4.TRS(Vector3.zero, throwAngleRotation, Vector3.one);
            var throwDirectionInit = throwAngleTransform.MultiplyVector(throwDirection) * velocity;
            var linePoint = throwStart;
            
            var traveledDistance = 0f;
            var currentIndex = 1;
            _trajectoryPoints[0] = linePoint;
            // Fixed-step Euler integration at 1/30 s: position advances by the current velocity,
            // then gravity is applied to the velocity. Only horizontal travel is counted, and each
            // time it reaches distance / (points - 1) a point is stored and the counter restarts.
            // Example: 16 points and distance 15 store one point per metre of horizontal travel,
            // 15 samples after the start point.
            while (traveledDistance < distance)
            {
                var prevLinePoint = linePoint;
                linePoint += throwDirectionInit * (1f / 30f);
                throwDirectionInit += Vector3.down * gravity * (1f / 30f);
                
                var localDistance = linePoint - prevLinePoint;
                // Height is dropped so that rising and falling don't count toward the spacing,
                // which is measured on the ground only.
                localDistance.y = 0;
                traveledDistance += localDistance.magnitude;
                
                if (traveledDistance >= distance / (_trajectoryPoints.Length - 1))
                {
                    _trajectoryPoints[currentIndex] = linePoint;
                    ++currentIndex;
                    traveledDistance = 0;
                    // Each sample resets the counter to 0, so for a positive distance the loop
                    // ends here, when all slots are filled; with distance 0 or less the loop never
                    // runs.
                    if (currentIndex == _trajectoryPoints.Length)
                    {
                        break;
                    }
                }
            }
            
            // Extends the final segment along its direction to the horizontal plane at this
            // object's height. The end point is replaced only when that crossing lies ahead of the
            // second-to-last point (non-negative dot product).
            var planeIntersect = RayPlaneIntersection(_trajectoryPoints[_trajectoryPoints.Length - 1], (_trajectoryPoints[_trajectoryPoints.Length - 1] - _trajectoryPoints[_trajectoryPoints.Length - 2]).normalized, Vector3.up, _thisTransform.position);

            var prod = Vector3.Dot(_trajectoryPoints[_trajectoryPoints.Length - 1] - _trajectoryPoints[_trajectoryPoints.Length - 2], planeIntersect - _trajectoryPoints[_trajectoryPoints.Length - 2]);
            if (prod >= 0)
            {
                _trajectoryPoints[_trajectoryPoints.Length - 1] = planeIntersect;
            }
        }
        
        /// <summary>
        /// Проверяет расчитанную траекторию на столкновение с геометрией
        /// </summary>
        private void PerformCollisionDetection(float grenadeRadius, out int collisionPointIndex)
        {
            // -1 means no collider was hit; otherwise this is the index of the first point after
            // the hit segment.
            collisionPointIndex = -1;
            
            for (int i = 0; i < _trajectoryPoints.Length - 1; ++i)
            {
                // First pass: if a segment's line meets the ground plane at this object's height
                // within the segment's length of its start, that point and every later one
                // collapse onto the crossing.
                var planeIntersect = RayPlaneIntersection(_trajectoryPoints[i], (_trajectoryPoints[i + 1] - _trajectoryPoints[i]).normalized, Vector3.up, _thisTransform.position);

                var segLength = Vector3.Distance(_trajectoryPoints[i], _trajectoryPoints[i + 1]);
                var planeIntersectLength = Vector3.Distance(_trajectoryPoints[i], planeIntersect);
                if (planeIntersectLength >= 0f && planeIntersectLength < segLength)
                {
                    for (int j = i + 1; j < _trajectoryPoints.Length; ++j)
                    {
                        _trajectoryPoints[j] = planeIntersect;
                    }
                }
            }
            
            // Second pass: sphere-casts each segment with the grenade radius against the two
            // layers and stops at the first hit.
            for (int i = 0; i < _trajectoryPoints.Length - 1; ++i)
            {
                var sweep = _trajectoryPoints[i + 1] - _trajectoryPoints[i];
                var distance = sweep.magnitude;
                sweep *= 1 / distance;
                
                if (Physics.SphereCast(_trajectoryPoints[i], grenadeRadius, sweep, out _raycastHit, distance, _raycastingMask))
                {
                    // The hit distance is capped at the segment length; later points take the x
                    // and z of the hit spot but keep their own heights.
                    var distance1 = Mathf.Min(distance, Vector3.Distance(_trajectoryPoints[i], _raycastHit.point) - 0.0f);
                    var surface = _trajectoryPoints[i] + sweep * distance1;
                    for (int j = i + 1; j < _trajectoryPoints.Length; ++j)
                    {
                        _trajectoryPoints[j].x = surface.x;
                        _trajectoryPoints[j].z = surface.z;
                    }
                    collisionPointIndex = i + 1;
                    break;
                }
            }
        }
        
        /// <summary>
        /// Вычислить длину траектории
        /// </summary>
        private float ComputeTrajectoryLength(int collisionPointIndex)
        {
            var traveledDistance = 0f;
            // With a hit at index k, segments 0 to k-2 are summed; without a hit, all segments
            // count. Example: 16 points with no hit sum 15 segments, and a hit at index 5 sums 4.
            var trajectoryLastIndex = collisionPointIndex > 0 ? collisionPointIndex - 1 : _trajectoryPoints.Length - 1;
            for (int i = 0; i < trajectoryLastIndex; ++i)
            {
                var segLength = Vector3.Distance(_trajectoryPoints[i], _trajectoryPoints[i + 1]);
                traveledDistance += segLength;
            }
            return traveledDistance;
        }
        
        /// <summary>
        /// Обновить ориентацию иконки
        /// </summary>
        private void UpdateBillboardOrientation()
        {
            // Horizontal faces the icon straight down; ViewerDependent points its forward from the
            // camera toward the icon.
            switch (_effectIconOrientation)
            {
                case BilldoardOrientation.Horizontal:
                    _effectIconTransform.forward = Vector3.down;
                    break;
                case BilldoardOrientation.ViewerDependent:
                    _effectIconTransform.forward = (_effectIconTransform.position - Camera.main.transform.position).normalized;
                    break;
                default:
                    break;
            }
            var effectIconRight = _effectIconTransform.right.normalized;
            var effectIconUp = _effectIconTransform.up.normalized;
            var effectIconForward = _effectIconTransform.forward.normalized;
            // The reference right is this transform's right (Horizontal) or the camera's right
            // (ViewerDependent), projected onto the icon plane. The icon is then rolled about its
            // forward by the signed angle so its right axis lines up with that reference. With no
            // main camera the reference stays zero and the roll angle is 0.
            var spriteCameraRight = Vector3.zero;
            switch (_effectIconOrientation)
            {
                case BilldoardOrientation.Horizontal:
                    spriteCameraRight = effectIconRight * Vector3.Dot(effectIconRight, _thisTransform.right) +
                        effectIconUp * Vector3.Dot(effectIconUp, _thisTransform.right);
                    break;
                case BilldoardOrientation.ViewerDependent:
                    var camera = Camera.main;
                    if (camera)
                    {
                        var cameraTransform = camera.transform;
                        spriteCameraRight = effectIconRight * Vector3.Dot(effectIconRight, cameraTransform.right) +
                            effectIconUp * Vector3.Dot(effectIconUp, cameraTransform.right);
                    }
                    break;
                default:
                    break;
            }
            spriteCameraRight.Normalize();
            var angle = Vector3.SignedAngle(effectIconRight, spriteCameraRight, effectIconForward);
            _effectIconTransform.Rotate(effectIconForward, angle, Space.World);
        }
        
        /// <summary>
        /// Обновить линию траектории
        /// </summary>
        private void UpdateDistance(Vector3 startOffset, float grenadeRadius, float distance, float angle, float velocity, float gravity, float effectRadius, GrenadeEffect effect)
        {
            ComputeTrajectoryPoints(startOffset, distance, angle, velocity, gravity);
            var collisionPointIndex = -1;
            PerformCollisionDetection(grenadeRadius, out collisionPointIndex);
            
            // With a hit, the line shows points 0 through the hit index, capped at one less than
            // the full count. For 16 points, a hit at 5 shows 6 points and a hit at 15 shows 15.
            if (collisionPointIndex > 0)
            {
                // Есть столкновение
                var positionCount = Mathf.Min(collisionPointIndex + 1, _numVertices - 1);
                if (_lineRenderer.positionCount != positionCount)
                {
                    _lineRenderer.positionCount = positionCount;
                }
                for (int i = 0; i < positionCount; ++i)
                {
                    _lineRenderer.SetPosition(i, _trajectoryPoints[i]);
                }
                _impactPointQuad.SetActive(true);
                _impactPointTransform.position = _trajectoryPoints[collisionPointIndex];
                // The impact quad faces away from the main camera.
                _impactPointTransform.forward = (_impactPointTransform.position - Camera.main.transform.position).normalized;
            }
            else
            {
                // Столкновения нет
                if (_lineRenderer.positionCount != _numVertices)
                {
                    _lineRenderer.positionCount = _numVertices;
                }
                _lineRenderer.SetPositions(_trajectoryPoints);
                _impactPointQuad.SetActive(false); 
            }
            
            // The quad is scaled to the diameter, so effectRadius 2 gives a 4-unit quad, laid flat
            // at the last trajectory point and facing down.
            _explosionRadiusTransform.localScale = Vector3.one * effectRadius * 2.0f;
            _explosionRadiusTransform.position = _trajectoryPoints[_trajectoryPoints.Length - 1];
            _explosionRadiusTransform.forward = -Vector3.up;
            
            // The icon sits on the same landing point; its orientation is updated after this
            // position is set because ViewerDependent mode aims from the camera to this position.
            _effectIconTransform.position = _explosionRadiusTransform.position;
            _effectIconTransform.localScale = Vector3.one * _effectIconQuadSize;
            UpdateBillboardOrientation();
            switch (effect)
            {
                case GrenadeEffect.Barrier:
                    _effectIconMeshRenderer.sharedMaterial = _barrierEffectMaterial;
                    break;
                case GrenadeEffect.Healing:
                    _effectIconMeshRenderer.sharedMaterial = _healingEffectMaterial;
                    break;
                default:
                    _effectIconMeshRenderer.sharedMaterial = _explosiveEffectMaterial;
                    break;
            }
            
            var trajectoryLength = ComputeTrajectoryLength(collisionPointIndex);
            var textureScale = trajectoryLength / _trajectoryTextureScale;
            _lineRenderer.sharedMaterial.mainTextureScale = new Vector2(textureScale, 1f);
        }
        
        /// <summary>
        /// Скрыть траекторию
        /// </summary>
        public void Hide()
        {
            // Does nothing when already hidden; the next ShowDistance reactivates the visuals.
            if (_isEnabled)
            {
                _lineRenderer.gameObject.SetActive(false);
                _impactPointQuad.SetActive(false);
                _explosionRadiusQuad.SetActive(false);
                _effectIconQuad.SetActive(false);
                _isEnabled = false;
            }
        }
    }
}
