/*
 * Draws the aiming aids around a weapon: a laser, a floor centre line, two side lines bounding the
 * aim cone, an arc-shaped power indicator, the attached Flashlight's light cone and, in debug
 * view, precision and close-combat cones. SetCone shows the object, picks the visible lines from
 * the feature flags and stores the cone angle and distances. SetLaser positions every line and
 * records a laser intensity and an accuracy factor, which SetConeColors then uses for tinting, so
 * SetLaser must run before SetConeColors for the colors to reflect the latest aim. Lines are
 * raycast against level geometry and cut at the first hit, and Awake and DisableCone hide
 * everything.
 */
using System;
using Aftermath.ClientConfigs;
using UnityEngine;

namespace Aftermath.Client.GamePlay.Views.Aiming
{
    /// <summary>
    /// ExecuteInEditMode lets Awake run in the editor as well. RequireComponent guarantees the
    /// Flashlight that Awake fetches and that SetCone and SetConeColors call without a null check.
    /// </summary>
    [ExecuteInEditMode, RequireComponent(typeof(Assets.Aftermath.Code.Graphics.Flashlight))]
    public sealed class AimAssistConeView : MonoBehaviour
    {       
        /// <summary>
        /// Shader property IDs are resolved once. Because nameof makes each ID match its field
        /// name, renaming a field changes the shader property it targets.
        /// </summary>
        private static class Uniforms
        {
            public static readonly Int32 _Apex = Shader.PropertyToID(nameof(_Apex));
            public static readonly Int32 _Distance = Shader.PropertyToID(nameof(_Distance));
        }

        [SerializeField]
        private LineRenderer _laserLineRenderer;        
        [SerializeField]
        private LineRenderer _floorLineRenderer;        
        [SerializeField]
        private LineRenderer _leftConeLineRenderer;
        [SerializeField]
        private LineRenderer _rightConeLineRenderer;
        [SerializeField]
        private LineRenderer _powerIndicator;

        /// <summary>
        /// The precision and close-combat cones are shown only if the static debug view is on at
        /// the moment SetCone runs.
        /// </summary>
        [SerializeField]
        private LineRenderer _precisionConeLineRenderer;
        [SerializeField]
        private LineRenderer _closeCombatConeLineRenderer;

        /// <summary>
        /// Scales the half cone angle handed to the flashlight; with angle 30 and multiplier 2 the
        /// light gets 30 degrees.
        /// </summary>
        [SerializeField, Range(1, 2)]
        private Single _flashlightAngleMultiplier = 2;
        /// <summary>
        /// Scales the shooting distance handed to the flashlight; distance 10 with multiplier 1
        /// gives 10.
        /// </summary>
        [SerializeField, Range(1, 2)]
        private Single _lightDistanceMultiplier = 1;
        /// <summary>
        /// Gap trimmed from both ends of an untargeted laser: it starts this far along the aim
        /// direction and stops this far short of the cone distance.
        /// </summary>
        [SerializeField, Range(0, 1)]
        private Single _laserOffset;
        /// <summary>
        /// The same trimming for the floor and side lines; with distance 10 and offset 0.5 a line
        /// runs from 0.5 to 9.5.
        /// </summary>
        [SerializeField, Range(0f, 1f)]
        private Single _lineOffset;

        /// <summary>
        /// Half-spread of the power arc at amount 1. The arc runs from minus to plus this angle,
        /// scaled by the amount.
        /// </summary>
        [SerializeField, Range(15, 90)]
        private Single _powerIndicatorAngle = 45;
        /// <summary>
        /// Distance of the power arc from the indicator transform's position.
        /// </summary>
        [SerializeField, Range(0.25f, 1.25f)]
        private Single _powerIndicatorRadius = 0.75f;

        /// <summary>
        /// Static, so one toggle affects every instance. It is read only in SetCone.
        /// </summary>
        private static Boolean _aimingDebugView = false;
        
        /// <summary>
        /// Keeps a copy of a gradient's original keys and rebuilds one Gradient from them, tinted
        /// by a color, so repeated tints never compound. For example, tinting by red and then by
        /// white gives back the original colors, not red.
        /// </summary>
        private class GradientColorizer
        {
            private readonly GradientAlphaKey[] _srcAlphaKeys;
            private readonly GradientColorKey[] _srcColorKeys;
            private readonly GradientColorKey[] _dstColorKeys;
            private readonly Gradient _gradient;

            public GradientColorizer(Gradient src)
            {
                // The keys are copied into new arrays so later tints always start from the
                // gradient as it was at construction.
                _srcAlphaKeys = new GradientAlphaKey[src.alphaKeys.Length];
                for (var i = 0; i < src.alphaKeys.Length; ++i)
                {
                    _srcAlphaKeys[i] = new GradientAlphaKey(src.alphaKeys[i].alpha, src.alphaKeys[i].time);
                }

                _srcColorKeys = new GradientColorKey[src.colorKeys.Length];
                for (var i = 0; i < src.colorKeys.Length; ++i)
                {
                    _srcColorKeys[i] = new GradientColorKey(src.colorKeys[i].color, src.colorKeys[i].time);
                }

                // Output buffer, sized like the source color keys and reused by every
                // MultiplyByColor call.
                _dstColorKeys = new GradientColorKey[src.colorKeys.Length];

                _gradient = new Gradient();
                _gradient.colorKeys = _srcColorKeys;
                _gradient.alphaKeys = _srcAlphaKeys;
            }

            public Gradient gradient => _gradient;

            public void MultiplyByColor(Color color)
            {
                for (var i = 0; i < _srcColorKeys.Length; ++i)
                {
                    // Component-wise product: a white key times (1, 0.5, 0) becomes (1, 0.5, 0),
                    // while a black key stays black. Key times are kept.
                    _dstColorKeys[i] = new GradientColorKey(_srcColorKeys[i].color * color, _srcColorKeys[i].time);
                }

                // The original alpha keys are passed back unchanged, so only the colors change.
                _gradient.SetKeys(_dstColorKeys, _srcAlphaKeys);
            }
        }

        private Transform _transform;
        private Assets.Aftermath.Code.Graphics.Flashlight _flashlight;

        /// <summary>
        /// Starting cone values. SetCone pushes angle and distance to the flashlight only when a
        /// call differs from the stored values, so a first call with exactly 10 and 30 sends
        /// nothing.
        /// </summary>
        private Single _distance = 10.0f;
        private Single _angle = 30.0f;
        /// <summary>
        /// Layer mask that limits every raycast here to the LevelGeometry layer.
        /// </summary>
        private Int32 _raycastingMask;
        
        private Transform _floorLineTransform;
        private Transform _leftConeLineTransform;
        private Transform _rightConeLineTransform;
        private Transform _powerIndicatorTransform;

        private GradientColorizer _powerIndicatorColorizer;
        
        /// <summary>
        /// Written by SetLaser and read by SetConeColors to fade the laser tint toward black: 0 is
        /// black, 1 is the full laser color.
        /// </summary>
        private Single _laserIntensity = 1.0f;
        private GradientColorizer _laserGradientColorizer;
        private GradientColorizer _floorLineGradientColorizer;
        private GradientColorizer _rightConeLineGradientColorizer;
        private GradientColorizer _leftConeLineGradientColorizer;
        /// <summary>
        /// Written by SetLaser and kept in 0..1: 0 when the target sits on the floor line's forward
        /// axis, 1 at or beyond the cone edge. SetConeColors blends the floor line color by its
        /// square.
        /// </summary>
        private Single _accuracyFactor;

        /// <summary>
        /// Stored by SetCone only when the matching renderer is assigned.
        /// </summary>
        private Single _precisionAngle;
        private Transform _precisionConeTransform;
        private Single _closeCombatAngle;
        private Single _closeCombatDistance;
        private Transform _closeCombatConeTransform;

        public static void ToggleAimingDebugView()
        {
            _aimingDebugView = !_aimingDebugView;
        }
        
        #region Helpers

        /// <summary>
        /// Each helper caches its renderer's transform on first use. Unity's overloaded boolean
        /// test also treats a destroyed object as missing. When no renderer is assigned, the getter
        /// returns the cached field as it stands, which is null if it was never filled.
        /// </summary>
        private Transform floorLineTransform
        {
            get
            {
                if (!_floorLineTransform && _floorLineRenderer)
                {
                    _floorLineTransform = _floorLineRenderer.transform;
                }
                return _floorLineTransform;
            }
        }
    
        private Transform leftConeLineTransform
        {
            get
            {
                if (!_leftConeLineTransform && _leftConeLineRenderer)
                {
                    _leftConeLineTransform = _leftConeLineRenderer.transform;
                }
                return _leftConeLineTransform;
            }
        }
    
        private Transform rightConeLineTransform
        {
            get
            {
                if (!_rightConeLineTransform && _rightConeLineRenderer)
                {
                    _rightConeLineTransform = _rightConeLineRenderer.transform;
                }
                return _rightConeLineTransform;
            }
        }

        private Transform powerIndicatorTransform
        {
            get
            {
                if (!_powerIndicatorTransform && _powerIndicator)
                {
                    _powerIndicatorTransform = _powerIndicator.transform;
                }
                return _powerIndicatorTransform;
            }
        }

        private Transform precisionConeTransform
        {
            get
            {
                if (!_precisionConeTransform && _precisionConeLineRenderer)
                {
                    _precisionConeTransform = _precisionConeLineRenderer.transform;
                }
                return _precisionConeTransform;
            }
        }

        private Transform closeCombatConeTransform
        {
            get
            {
                if (!_closeCombatConeTransform && _closeCombatConeLineRenderer)
                {
                    _closeCombatConeTransform = _closeCombatConeLineRenderer.transform;
                }
                return _closeCombatConeTransform;
            }
        }

        #endregion

        /// <summary>
        /// Caches the transform, the Flashlight and the mask, then hides this object and every
        /// assigned line so nothing shows until SetCone is called.
        /// </summary>
        private void Awake()
        {
            _transform = transform;
            _flashlight = GetComponent<Assets.Aftermath.Code.Graphics.Flashlight>();
            _raycastingMask = LayerMask.GetMask("LevelGeometry");

            gameObject.SetActive(false);
            if (_laserLineRenderer)
            {
                _laserLineRenderer.gameObject.SetActive(false);
            }
            if (_floorLineRenderer)
            {
                _floorLineRenderer.gameObject.SetActive(false);
            }
            if (_leftConeLineRenderer)
            {
                _leftConeLineRenderer.gameObject.SetActive(false);
            }
            if (_rightConeLineRenderer)
            {
                _rightConeLineRenderer.gameObject.SetActive(false);
            }
            if (_powerIndicator)
            {
                _powerIndicator.gameObject.SetActive(false);
            }
            if (_precisionConeLineRenderer)
            {
                _precisionConeLineRenderer.gameObject.SetActive(false);
            }
            if (_closeCombatConeLineRenderer)
            {
                _closeCombatConeLineRenderer.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Shows the object and each line whose feature bits are all set in weaponAimingFeature.
        /// SideLines controls both side lines, and the power indicator is left to
        /// SetPowerIndicator.
        /// </summary>
        public void SetCone(Single meleeDistance, Single shootingDistance, Single angle,
            Single precisionAngle, Single closeCombatAngle, Single closeCombatDistance,
            WeaponAimingFeature weaponAimingFeature)
        {
            gameObject.SetActive(true);
            if (_laserLineRenderer)
            {
                _laserLineRenderer.gameObject.SetActive(
                    (weaponAimingFeature & WeaponAimingFeature.Laser) == WeaponAimingFeature.Laser);
            }
            if (_floorLineRenderer)
            {
                _floorLineRenderer.gameObject.SetActive(
                    (weaponAimingFeature & WeaponAimingFeature.CentralLine) == WeaponAimingFeature.CentralLine);
            }
            if (_leftConeLineRenderer)
            {
                _leftConeLineRenderer.gameObject.SetActive(
                    (weaponAimingFeature & WeaponAimingFeature.SideLines) == WeaponAimingFeature.SideLines);
            }
            if (_rightConeLineRenderer)
            {
                _rightConeLineRenderer.gameObject.SetActive(
                    (weaponAimingFeature & WeaponAimingFeature.SideLines) == WeaponAimingFeature.SideLines);
            }
            if (_precisionConeLineRenderer)
            {
                _precisionConeLineRenderer.gameObject.SetActive(_aimingDebugView);
                _precisionAngle = precisionAngle;
            }
            if (_closeCombatConeLineRenderer)
            {
                _closeCombatConeLineRenderer.gameObject.SetActive(_aimingDebugView);
                _closeCombatAngle = closeCombatAngle;
                _closeCombatDistance = closeCombatDistance;
            }
            // Updates the flashlight only when the distance or angle has changed. For example,
            // angle 60 and distance 8 with the default multipliers give SetAngle(60) and
            // SetDistance(8). The stored values also feed SetLaser and ComputeAccuracyFactor.
            if (Math.Abs(_distance - shootingDistance) > Single.Epsilon || Math.Abs(_angle - angle) > Single.Epsilon)
            {
                _distance = shootingDistance;
                _angle = angle;
                
                _flashlight.SetAngle(angle / 2 * _flashlightAngleMultiplier);
                _flashlight.SetDistance(_distance * _lightDistanceMultiplier);
            }
        }

        /// <summary>
        /// Draws an arc of positionCount points at _powerIndicatorRadius around the indicator
        /// transform and tints it; an amount of 0 or less hides the arc instead. Returns at once if
        /// no renderer is assigned.
        /// </summary>
        public void SetPowerIndicator(Single amount, Gradient colorOverTime)
        {
            if (!_powerIndicator)
            {
                return;
            }

            if (amount <= 0)
            {
                _powerIndicator.gameObject.SetActive(false);
            }
            else
            {
                // The half-spread grows with amount: the default 45 degrees at amount 0.5 gives
                // 22.5.
                var angle = _powerIndicatorAngle * amount;
                _powerIndicator.gameObject.SetActive(true);
                for (var i = 0; i < _powerIndicator.positionCount; ++i)
                {
                    var pos = powerIndicatorTransform.position;
                    var dir = powerIndicatorTransform.forward;
                    // Spreads the points evenly from -angle to +angle around world up; with 5
                    // points and angle 22.5 they sit at -22.5, -11.25, 0, 11.25 and 22.5 degrees.
                    var ang = -angle + angle * 2 * i / (_powerIndicator.positionCount - 1);
                    var rot = Matrix4x4.TRS(Vector3.zero, Quaternion.AngleAxis(ang, Vector3.up), Vector3.one);
                    _powerIndicator.SetPosition(i, pos + rot.MultiplyVector(dir) * _powerIndicatorRadius);
                }
                
                // color
                if (_powerIndicatorColorizer == null)
                {
                    // Built once from the renderer's gradient on first use; that gradient becomes
                    // the base for all later tints.
                    _powerIndicatorColorizer = new GradientColorizer(_powerIndicator.colorGradient); 
                }

                // The tint is the gradient sampled at amount; with no gradient, white restores the
                // base colors.
                if (colorOverTime != null)
                {
                    var color = colorOverTime.Evaluate(amount);
                    _powerIndicatorColorizer.MultiplyByColor(color);
                    _powerIndicator.colorGradient = _powerIndicatorColorizer.gradient;
                }
                else
                {
                    _powerIndicatorColorizer.MultiplyByColor(Color.white);
                    _powerIndicator.colorGradient = _powerIndicatorColorizer.gradient;                    
                }
            }
        }

        /// <summary>
        /// Applies the light color to the flashlight and tints each assigned line from its own base
        /// gradient, which is captured on the first call. Uses _laserIntensity and _accuracyFactor
        /// as SetLaser last left them.
        /// </summary>
        public void SetConeColors(Color lightColor, Color laserColor, Color lineColor, Color accuracyColor)
        {
            _flashlight.SetColor(lightColor);
            if (_laserLineRenderer)
            {
                if (_laserGradientColorizer == null)
                {
                    _laserGradientColorizer = new GradientColorizer(_laserLineRenderer.colorGradient);
                }
                // An intensity of 0.5 gives a color halfway between black and laserColor.
                _laserGradientColorizer.MultiplyByColor(Color.Lerp(Color.black, laserColor, _laserIntensity));
                _laserLineRenderer.colorGradient = _laserGradientColorizer.gradient;
            }
            if (_floorLineRenderer)
            {
                if (_floorLineGradientColorizer == null)
                {
                    _floorLineGradientColorizer = new GradientColorizer(_floorLineRenderer.colorGradient);
                }
                // Squaring keeps the line near accuracyColor until the target is far off axis:
                // factor 0.5 gives a weight of 0.25 toward lineColor, and factor 1 gives pure
                // lineColor.
                _floorLineGradientColorizer.MultiplyByColor(Color.Lerp(accuracyColor, lineColor, _accuracyFactor * _accuracyFactor));
                _floorLineRenderer.colorGradient = _floorLineGradientColorizer.gradient;
            }
            if (_leftConeLineRenderer)
            {
                if (_leftConeLineGradientColorizer == null)
                {
                    _leftConeLineGradientColorizer = new GradientColorizer(_leftConeLineRenderer.colorGradient);
                }
                _leftConeLineGradientColorizer.MultiplyByColor(lineColor);
                _leftConeLineRenderer.colorGradient = _leftConeLineGradientColorizer.gradient;
            }
            if (_rightConeLineRenderer)
            {
                if (_rightConeLineGradientColorizer == null)
                {
                    _rightConeLineGradientColorizer = new GradientColorizer(_rightConeLineRenderer.colorGradient);
                }
                _rightConeLineGradientColorizer.MultiplyByColor(lineColor);
                _rightConeLineRenderer.colorGradient = _rightConeLineGradientColorizer.gradient;
            }
        }

        /// <summary>
        /// Sets point 0 at startPos and point 1 at the first LevelGeometry hit along the segment,
        /// or at endPos if nothing is hit. Only the first two points are written.
        /// </summary>
        private void SetRaycastedPositions(LineRenderer lineRenderer, Vector3 startPos, Vector3 endPos)
        {
            var dir = endPos - startPos;
            var dist = dir.magnitude;
            dir *= 1.0f / dist;
            if (Physics.Raycast(startPos, dir, 
                out var info, dist, _raycastingMask))
            {
                lineRenderer.SetPosition(0, startPos);
                lineRenderer.SetPosition(1, info.point);
            }
            else
            {
                lineRenderer.SetPosition(0, startPos);
                lineRenderer.SetPosition(1, endPos);
            }
        }

        /// <summary>
        /// Maps the weapon-to-target distance linearly from 1 to 5 units onto 0..1: a distance of 1
        /// or less gives 0, 3 gives 0.5, and 5 or more gives 1.
        /// </summary>
        private Single ComputeLaserIntensity(Vector3 weaponPos, Vector3 targetPos)
        {
            var distance = Vector3.Distance(weaponPos, targetPos);
            var relativeDistance = (distance - 1) / 4;
            return Mathf.Clamp01(relativeDistance);
        }

        /// <summary>
        /// Removes the offset's component along the floor line's up axis, takes the angle between
        /// the rest and the line's forward, and divides it by half the cone angle. With _angle 30,
        /// a target 7.5 degrees off gives 0.5, and 15 degrees or more gives 1.
        /// </summary>
        private Single ComputeAccuracyFactor(Vector3 targetPos)
        {
            var positionLinePos = floorLineTransform.position;
            var directionLineForward = floorLineTransform.forward;
            var directionLineRight = floorLineTransform.right;
            var positionDiff = targetPos - positionLinePos;
            var positionDiffPorj1 = directionLineForward * Vector3.Dot(directionLineForward, positionDiff);
            var positionDiffPorj2 = directionLineRight * Vector3.Dot(directionLineRight, positionDiff);
            var positionDiffPorj = positionDiffPorj1 + positionDiffPorj2;
            positionDiffPorj.Normalize();
            var angle = Vector3.Angle(directionLineForward, positionDiffPorj);
            var relativeAngle = angle / (0.5f * _angle);
            return Mathf.Clamp01(relativeAngle);
        }

        /// <summary>
        /// Positions every assigned line. With a weapon pose and a target, the laser aims at the
        /// target; with a pose only, it runs along the weapon direction; with no pose, it uses this
        /// object's transform. The floor, side and cone lines always come from their own transforms
        /// and the current _distance and _angle.
        /// </summary>
        public void SetLaser(Vector3? weaponPos, Vector3? weaponDir, Vector3? targetPos)
        {
            if (_laserLineRenderer)
            {
                if (weaponPos != null && weaponDir != null)
                {
                    if (targetPos != null)
                    {
                        // The target is moved to weapon height so the laser stays level.
                        targetPos = new Vector3(targetPos.Value.x, weaponPos.Value.y, targetPos.Value.z);
                        SetRaycastedPositions(_laserLineRenderer, weaponPos.Value + weaponDir.Value * _laserOffset,
                             targetPos.Value);
                        _laserIntensity = ComputeLaserIntensity(weaponPos.Value, targetPos.Value);
                        // Without a floor line transform there is no axis to measure from, so the
                        // factor is 0.
                        _accuracyFactor = floorLineTransform ? ComputeAccuracyFactor(targetPos.Value) : 0f;
                    }
                    else
                    {
                        SetRaycastedPositions(_laserLineRenderer, weaponPos.Value + weaponDir.Value * _laserOffset,
                            weaponPos.Value + weaponDir.Value * (_distance - _laserOffset));
                        // Without a target, the laser shows at full intensity and the floor line
                        // takes pure accuracyColor.
                        _laserIntensity = 1.0f;
                        _accuracyFactor = 0f;
                    }
                }
                else
                {
                    SetRaycastedPositions(_laserLineRenderer, _transform.position + _transform.forward * _laserOffset,
                        _transform.position + _transform.forward * (_distance - _laserOffset));
                    _laserIntensity = 1.0f;
                    _accuracyFactor = 0f;
                }
            }
            if (_floorLineRenderer)
            {
                SetRaycastedPositions(_floorLineRenderer, floorLineTransform.position + floorLineTransform.forward * _lineOffset,
                    floorLineTransform.position + floorLineTransform.forward * (_distance - _lineOffset)); 
            }
            if (_leftConeLineRenderer)
            {
                // The side lines turn by half the cone angle about world up, left negative and
                // right positive; _angle 30 gives -15 and +15 degrees.
                var rot = Matrix4x4.TRS(Vector3.zero, Quaternion.AngleAxis(-_angle / 2, Vector3.up), Vector3.one);
                var lineDir = rot.MultiplyVector(leftConeLineTransform.forward);
                SetRaycastedPositions(_leftConeLineRenderer, leftConeLineTransform.position + lineDir * _lineOffset,
                    leftConeLineTransform.position + lineDir * (_distance - _lineOffset)); 
            }
            if (_rightConeLineRenderer)
            {
                var rot = Matrix4x4.TRS(Vector3.zero, Quaternion.AngleAxis(_angle / 2, Vector3.up), Vector3.one);
                var lineDir = rot.MultiplyVector(rightConeLineTransform.forward);
                SetRaycastedPositions(_rightConeLineRenderer, rightConeLineTransform.position + lineDir * _lineOffset,
                    rightConeLineTransform.position + lineDir * (_distance - _lineOffset));
            }
            if (_precisionConeLineRenderer)
            {
                // The precision cone is cut by level geometry like the other lines, and its width
                // follows the length actually drawn.
                SetRaycastedPositions(_precisionConeLineRenderer, precisionConeTransform.position, 
                    precisionConeTransform.position + precisionConeTransform.forward * _distance);

                var distance = Vector3.Distance(_precisionConeLineRenderer.GetPosition(0), 
                    _precisionConeLineRenderer.GetPosition(1));
                // sin(a/2)/sin(90-a/2) equals tan(a/2), so the radius is the cone's half-width at
                // its far end; a 90 degree cone 4 units long gets radius 4 and width 8.
                var radius = (Single) (distance * Math.Sin(0.5f * _precisionAngle * Mathf.Deg2Rad) /
                    Math.Sin((90.0f - 0.5f * _precisionAngle) * Mathf.Deg2Rad));
                _precisionConeLineRenderer.widthMultiplier = 2 * radius;

                // Renderer.material creates a per-renderer copy of the material, so shader values
                // are written only in play mode.
                if (Application.isPlaying)
                {
                    _precisionConeLineRenderer.material.SetVector(Uniforms._Apex, _precisionConeLineRenderer.GetPosition(0));
                    _precisionConeLineRenderer.material.SetFloat(Uniforms._Distance, distance);
                }
            }
            if (_closeCombatConeLineRenderer)
            {
                // The close-combat cone is not raycast: it always spans the full
                // _closeCombatDistance, which also sets its width and its shader distance.
                _closeCombatConeLineRenderer.SetPosition(0, closeCombatConeTransform.position);
                _closeCombatConeLineRenderer.SetPosition(1, 
                    closeCombatConeTransform.position + closeCombatConeTransform.forward * _closeCombatDistance);

                var radius = (Single) (_closeCombatDistance * Math.Sin(0.5f * _closeCombatAngle * Mathf.Deg2Rad) /
                    Math.Sin((90.0f - 0.5f * _closeCombatAngle) * Mathf.Deg2Rad));
                _closeCombatConeLineRenderer.widthMultiplier = 2 * radius;

                if (Application.isPlaying)
                {
                    _closeCombatConeLineRenderer.material.SetVector(Uniforms._Apex, _closeCombatConeLineRenderer.GetPosition(0));
                    _closeCombatConeLineRenderer.material.SetFloat(Uniforms._Distance, _closeCombatDistance);
                }
            }
        }

        /// <summary>
        /// Hides the object and each line, the same set that Awake hides.
        /// </summary>
        public void DisableCone()
        {
            gameObject.SetActive(false);
            if (_laserLineRenderer)
            {
                _laserLineRenderer.gameObject.SetActive(false);
            }
            if (_floorLineRenderer)
            {
                _floorLineRenderer.gameObject.SetActive(false);
            }
            if (_leftConeLineRenderer)
            {
                _leftConeLineRenderer.gameObject.SetActive(false);
            }
            if (_rightConeLineRenderer)
            {
                _rightConeLineRenderer.gameObject.SetActive(false);
            }
            if (_powerIndicator)
            {
                _powerIndicator.gameObject.SetActive(false);
            }
            if (_precisionConeLineRenderer)
            {
                _precisionConeLineRenderer.gameObject.SetActive(false);
            }
            if (_closeCombatConeLineRenderer)
            {
                _closeCombatConeLineRenderer.gameObject.SetActive(false);
            }
        }
    }
}
