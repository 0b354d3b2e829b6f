// Stand-in for the game engine's UnityEngine.Collider: keeps its settings; there is no physics world (no registry serves the engine).
namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            return false;
        }

        public Vector3 ClosestPoint(Vector3 position) { return bounds.ClosestPoint(position); }
    }
}
