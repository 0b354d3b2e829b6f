/*
 * Builds triangle meshes shaped like a wedge, with the tip at the local origin and the far edge
 * along +Z at the given distance. Each Create method makes a new Mesh and fills it through the
 * matching Update method, so an existing Mesh can also be refilled in place.
 */
using UnityEngine;

// ReSharper disable once CheckNamespace
namespace Aftermath.Client.Core.Utilities
{
    public static class MeshUtility
    {
        public static Mesh CreateTriangle(float angle, float distance)
        {
            var mesh = new Mesh();
            UpdateTriangle(mesh, angle, distance);
            return mesh;
        }

        /// <summary>
        /// Colors go on after the vertices exist; Unity expects one color per vertex, so the array
        /// should hold three entries here.
        /// </summary>
        public static Mesh CreateTriangle(float angle, float distance, Color[] colors)
        {
            var triangle = CreateTriangle(angle, distance);
            triangle.colors = colors;
            return triangle;
        }

        public static Mesh Create3DTriangle(float angle, float distance, float height)
        {
            var mesh = new Mesh();
            Update3DTriangle(mesh, angle, distance, height);
            return mesh;
        }

        public static void UpdateTriangle(Mesh m, float angle, float distance, Color[] colors)
        {
            UpdateTriangle(m, angle, distance);
            m.colors = colors;
        }

        public static void UpdateTriangle(Mesh m, float angle, float distance)
        {
            // The wedge opens by angle degrees at the origin, so each far corner sits tan(angle/2)
            // times distance from the centre line; for angle 90 and distance 2, tan 45° is 1, x is
            // 2 and the vertices are (-2,0,2), (2,0,2) and (0,0,0).
            var halfHeight = Mathf.Tan(angle * 0.5f * Mathf.Deg2Rad);
            var x = halfHeight * distance;
            var z = distance;


            m.vertices = new Vector3[]
            {
                new Vector3(-x, 0, z),
                new Vector3(x, 0, z),
                new Vector3(0, 0, 0)
            };

            m.triangles = new[]
            {
                0, 1, 2
            };

            m.normals = new[]
            {
                Vector3.forward,
                Vector3.forward,
                Vector3.forward
            };
        }

        public static void Update3DTriangle(Mesh m, float angle, float distance, float height)
        {
            var halfHeight = Mathf.Tan(angle * 0.5f * Mathf.Deg2Rad);
            var x = halfHeight * distance;
            var z = distance;


            // The same wedge is built twice, at y = 0 (indices 0-2, normals down) and at y =
            // height (indices 3-5, normals up); the index list joins no vertex of one triangle to
            // the other.
            m.vertices = new[]
            {
                new Vector3(-x, 0, z),
                new Vector3(x, 0, z),
                new Vector3(0, 0, 0),
                new Vector3(-x, height, z),
                new Vector3(x, height, z),
                new Vector3(0, height, 0)
            };

            m.triangles = new[]
            {
                0, 1, 2,
                3, 4, 5
            };

            m.normals = new[]
            {
                Vector3.down,
                Vector3.down,
                Vector3.down,
                Vector3.up,
                Vector3.up,
                Vector3.up
            };
        }
    }
}
