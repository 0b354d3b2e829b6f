using UnityEngine;

namespace Aftermath.MapEditor.Utilities
{
    /// <summary>
    /// Capsule sizes as they stand in the world, with the transform's scale applied the way the
    /// physics engine applies it.
    /// </summary>
    public static class ColliderExtensions
    {
        /// <summary>
        /// The radius grows with the larger of the two scales across the capsule's axis.
        /// </summary>
        public static float GetScaledRadius(this CapsuleCollider collider)
        {
            var scale = collider.transform.lossyScale;
            float crossScale;
            switch (collider.direction)
            {
                case 0:
                    crossScale = Mathf.Max(Mathf.Abs(scale.y), Mathf.Abs(scale.z));
                    break;
                case 2:
                    crossScale = Mathf.Max(Mathf.Abs(scale.x), Mathf.Abs(scale.y));
                    break;
                default:
                    crossScale = Mathf.Max(Mathf.Abs(scale.x), Mathf.Abs(scale.z));
                    break;
            }

            return collider.radius * crossScale;
        }

        /// <summary>
        /// The height scales along the capsule's axis and is never below the scaled diameter.
        /// </summary>
        public static float GetScaledHeight(this CapsuleCollider collider)
        {
            var scale = collider.transform.lossyScale;
            float axisScale;
            switch (collider.direction)
            {
                case 0:
                    axisScale = Mathf.Abs(scale.x);
                    break;
                case 2:
                    axisScale = Mathf.Abs(scale.z);
                    break;
                default:
                    axisScale = Mathf.Abs(scale.y);
                    break;
            }

            return Mathf.Max(collider.height * axisScale, collider.GetScaledRadius() * 2.0f);
        }
    }
}
