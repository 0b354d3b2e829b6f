/*
 * Converts between UnityEngine.Vector2 and Volatile.Vector2 in both directions by copying the x
 * and y components into a new vector.
 */
namespace Aftermath.Client.Core.Utilities
{
    public static class Vector2Ext
    {
        public static UnityEngine.Vector2 ToUnityVector(this Volatile.Vector2 vector2)
        {
            return new UnityEngine.Vector2(vector2.x, vector2.y);
        }

        public static Volatile.Vector2 ToVolatileVector(this UnityEngine.Vector2 vector2)
        {
            return new Volatile.Vector2(vector2.x, vector2.y);
        }
    }
}
