/*
 * An abstract base asset for mounting points. It holds an initial rotation angle and a rotation
 * axis, both set in the inspector and exposed read-only.
 */
using UnityEngine;

namespace Aftermath.ClientConfigs
{
  public abstract class MountingPointConfig : ScriptableObject
  {
    [SerializeField] private float _initialRotationAngle;
    [SerializeField] private Vector3 _rotationAxis;

    public float InitialRotationAngle
    {
      get { return _initialRotationAngle; }
    }

    public Vector3 RotationAxis
    {
      get { return _rotationAxis; }
    }
  }
}
