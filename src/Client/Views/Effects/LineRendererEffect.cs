/*
 * Beam effect built on a line renderer whose second point is shortened each frame to the hit
 * distance of a raycast along the object's forward axis. The longest reach is the z of that point
 * as authored. On a hit it can start, move and stop a looping hit effect on the ShotHittableView
 * struck, on behalf of the ShootingView above it. On a miss the beam collapses and that effect
 * stops. IsCanPlaying reports whether the last ray hit, so a CompositeEffect with its stop flag
 * set that holds this effect hides its group while the beam misses.
 */
using Aftermath.Client.GamePlay.Views;
using Aftermath.Client.GamePlay.Views.Shots;
using UnityEngine;

namespace Aftermath.Client.Views.Effects
{
    [RequireComponent(typeof(LineRenderer))]
    public sealed class LineRendererEffect : CompositeEffect, ICollidableEffect
    {
        /// <summary>
        /// A miss puts the end point at the origin, giving a zero-length line.
        /// </summary>
        private const float DistanceWhenNoHit = 0;

        [SerializeField] private LayerMask _collisionMask;
        [SerializeField] private bool _playCollisionHit;

        private LineRenderer _lineRenderer;
        private float _rayDistance;
        private Ray _ray;
        private RaycastHit _raycastHit;
        private Vector3 _rayPoint;
        private bool _wasHitLastTime;
        private ShootingView _shootingView;
        /// <summary>
        /// View currently running the looping hit effect, kept so it can be stopped when the ray
        /// moves off it or misses.
        /// </summary>
        private ShotHittableView _lastShotHittableView;

        public LayerMask CollisionMask
        {
            get { return _collisionMask; }
            set { _collisionMask = value; }
        }

        public override bool IsCanPlaying => _wasHitLastTime;

        private void Awake()
        {
            _lineRenderer = GetComponent<LineRenderer>();
            // Maximum range is read once from point 1's authored z; it needs a line with at least
            // two points.
            _rayDistance = _lineRenderer.GetPosition(1).z;
            _ray = new Ray();
            _rayPoint = new Vector3(0, 0, _rayDistance);
            // Searched from this object upward, so the ShootingView may sit on this object or an
            // ancestor; hit effects are skipped when none is found.
            _shootingView = GetComponentInParent<ShootingView>();
        }

        /// <summary>
        /// Overrides the composite rule: only the line renderer's state counts, not the children.
        /// </summary>
        public override bool IsPlaying => _lineRenderer.enabled;

        public override void Play()
        {
            _lineRenderer.enabled = true;
            base.Play();
        }

        /// <summary>
        /// Stop also ends any looping hit effect before stopping the children.
        /// </summary>
        public override void Stop()
        {
            _lineRenderer.enabled = false;
            DisableHitEffect();
            base.Stop();
        }

        /// <summary>
        /// Show and Hide only forward to the children; unlike the base, they do not Play or Stop
        /// them.
        /// </summary>
        public override void Show()
        {
            _lineRenderer.enabled = true;
            for (var i = 0; i < ChildEffects.Count; i++)
            {
                ChildEffects[i].Show();
            }
        }

        public override void Hide()
        {
            // Hide leaves the renderer enabled, so Update keeps casting the ray and can report
            // IsCanPlaying again once something is hit, which lets a parent group show itself
            // again.
            _lineRenderer.enabled = true;
            for (var i = 0; i < ChildEffects.Count; i++)
            {
                ChildEffects[i].Hide();
            }
        }

        private void Update()
        {
            // A disabled renderer also means no raycast, so IsCanPlaying keeps its last value.
            if (!_lineRenderer.enabled)
            {
                return;
            }

            _ray.origin = transform.position;
            _ray.direction = transform.forward;

            if (Physics.Raycast(_ray, out _raycastHit, _rayDistance, CollisionMask.value))
            {
                _wasHitLastTime = true;
                // Example: with a range of 20 and a hit at 7.5, point 1 becomes (0, 0, 7.5).
                _rayPoint.z = _raycastHit.distance;
                SendHitMessage();
            }
            else
            {
                _wasHitLastTime = false;
                _rayPoint.z = DistanceWhenNoHit;
                DisableHitEffect();
            }

            _lineRenderer.SetPosition(1, _rayPoint);
        }

        private void SendHitMessage()
        {
            if (_playCollisionHit && _shootingView != null)
            {
                // Only the hit collider's own object is searched; a ShotHittableView on a parent
                // is not found.
                var unitView = _raycastHit.collider.gameObject.GetComponent<ShotHittableView>();
                // When the ray moves to a different view, or to an object without one, the old
                // loop is stopped before any new one starts; the same view only gets position
                // updates.
                if (unitView != _lastShotHittableView)
                {
                    if (_lastShotHittableView != null)
                    {
                        _lastShotHittableView.StopLoopHitEffect(_shootingView);
                    }

                    _lastShotHittableView = unitView;
                    if (_lastShotHittableView != null)
                    {
                        // This direction points from the hit view's centre toward the beam origin,
                        // not along the surface normal of the hit.
                        var shotHitNormalDirection = (transform.position - unitView.transform.position).normalized;
                        unitView.PlayLoopHitEffect(_shootingView, _raycastHit.point, shotHitNormalDirection);
                    }
                }

                // This also runs on the frame the loop starts, so a newly started effect receives
                // the position twice.
                if (unitView != null)
                {
                    var shotHitNormalDirection = (transform.position - unitView.transform.position).normalized;
                    unitView.UpdateLoopHitEffectPosition(_shootingView, _raycastHit.point, shotHitNormalDirection);
                }
            }
        }

        private void DisableHitEffect()
        {
            if (_lastShotHittableView != null)
            {
                _lastShotHittableView.StopLoopHitEffect(_shootingView);
                _lastShotHittableView = null;
            }
        }
    }
}
