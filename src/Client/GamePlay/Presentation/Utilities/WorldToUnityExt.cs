using UnityEngine;

namespace Aftermath.Client.GamePlay.Presentation.Utilities
{
    /// <summary>
    /// Maps the simulation's 2D plane onto Unity's ground plane: world x to x, world y to z. World
    /// angles are radians counterclockwise from +x; Unity yaw is degrees clockwise from +z.
    /// </summary>
    public static class WorldToUnityExt
    {
        public static Vector3 GetUnityPosition(this Volatile.Vector2 position)
        {
            return new Vector3(position.x, 0f, position.y);
        }

        public static Quaternion GetUnityRotation(this float angle)
        {
            return Quaternion.Euler(0f, 90f - angle * Mathf.Rad2Deg, 0f);
        }
    }
}
