// Stand-in for the game engine's UnityEngine.RectTransformUtility: screen/rectangle conversions with real maths
// (no registry serves the engine). A null camera means a screen-space overlay canvas.
namespace UnityEngine
{
    public static class RectTransformUtility
    {
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            return cam == null ? new Vector2(worldPoint.x, worldPoint.y) : (Vector2)cam.WorldToScreenPoint(worldPoint);
        }

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            if (rect == null) return false;
            Vector3 world;
            // With no camera the point just takes the rectangle's own z, so a tilted rectangle
            // maps differently than in Unity, which casts a forward ray onto the rectangle's
            // plane.
            if (cam == null) world = new Vector3(screenPoint.x, screenPoint.y, rect.position.z);
            else
            {
                var ray = cam.ScreenPointToRay(screenPoint);
                var normal = rect.rotation * Vector3.back;
                float denom = Vector3.Dot(ray.direction, normal);
                if (Mathf.Abs(denom) < 1E-6f) return false;
                float dist = Vector3.Dot(rect.position - ray.origin, normal) / denom;
                if (dist < 0f) return false;
                world = ray.GetPoint(dist);
            }
            localPoint = rect.InverseTransformPoint(world);
            return true;
        }
    }
}
