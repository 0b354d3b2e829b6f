// Stand-in for the game engine's UnityEngine.CapsuleCollider (no registry serves the engine).
namespace UnityEngine
{
    /// <summary>
    /// Its bounds ignore the transform's scale and rotation, unlike Unity's.
    /// </summary>
    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public int direction { get; set; } = 1;

        public override Bounds bounds
        {
            get
            {
                var size = Vector3.one * radius * 2f;
                size[direction] = Mathf.Max(height, radius * 2f);
                return new Bounds(transform.TransformPoint(center), size);
            }
        }
    }
}
