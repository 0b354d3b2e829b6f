/*
 * Tests CharacterMerger and SkinnedMeshCombiner on small built meshes: MakePart makes a triangle
 * fan with a material whose _DiffuseStrength is its vertex count, and AddSkinnedMesh makes a mesh
 * bound to one bone. The checks are that the merged vertex count is the sum of the parts, where
 * each part's uvs land in the atlas, the material value the merge produces, which object keeps the
 * merged renderer, and the order in which vertex colors come out. The Engine collection keeps
 * these tests from running in parallel with the other tests in that collection.
 */
using UnityEngine;
using Xunit;

namespace Tests.Res
{
    [Collection("Engine")]
    public class CharacterMergerTests
    {
        private static GameObject MakePart(GameObject root, string name, int vertexCount, Vector3 offset)
        {
            var part = new GameObject(name);
            part.transform.SetParent(root.transform, false);
            part.transform.localPosition = offset;

            var vertices = new Vector3[vertexCount];
            var uvs = new Vector2[vertexCount];
            // A fan of n - 2 triangles that all share vertex 0: 3 vertices give (0,1,2), and 4
            // give (0,1,2) and (0,2,3); it needs at least 3 vertices.
            var triangles = new int[(vertexCount - 2) * 3];
            for (int i = 0; i < vertexCount; i++)
            {
                vertices[i] = new Vector3(i, i % 2, 0f);
                // Every uv is the top right corner of the part's own texture, so after a merge its
                // place in the atlas shows which cell the part got.
                uvs[i] = new Vector2(1f, 1f);
            }
            for (int i = 0; i < vertexCount - 2; i++)
            {
                triangles[i * 3] = 0;
                triangles[i * 3 + 1] = i + 1;
                triangles[i * 3 + 2] = i + 2;
            }

            var mesh = new Mesh {vertices = vertices, uv = uvs, triangles = triangles};
            part.AddComponent<MeshFilter>().sharedMesh = mesh;
            var material = new Material(Shader.Find("Test/Diffuse"));
            // Body gets 3 and Head 4, so the 3.5 expected at 512 is their plain mean; weighting by
            // vertices would give 25 / 7, about 3.57.
            material.SetFloat("_DiffuseStrength", vertexCount);
            part.AddComponent<MeshRenderer>().sharedMaterial = material;
            return part;
        }

        [Fact]
        public void MergingTwoMeshRenderersGivesOneMeshWithAllTheirVertices()
        {
            var root = new GameObject("Character");
            MakePart(root, "Body", 3, Vector3.zero);
            MakePart(root, "Head", 4, new Vector3(0f, 2f, 0f));

            CharacterMerger.MergeMeshRenderers(root, false, 64, 64);

            var merged = root.GetComponent<MeshFilter>().sharedMesh;
            // 3 Body vertices plus 4 Head vertices.
            Assert.Equal(7, merged.vertexCount);

            // Both parts' uv (1, 1) land on the top right corner of their own atlas cell: the
            // first cell is the left half, the second the right half.
            var uv = merged.uv;
            // Index 0 is Body's first vertex and index 6 Head's last, so Body's vertices come
            // first in the merged mesh.
            Assert.Equal(0.5f, uv[0].x, 3);
            Assert.Equal(1.0f, uv[6].x, 3);

            var material = root.GetComponent<MeshRenderer>().sharedMaterial;
            Assert.Equal(3.5f, material.GetFloat("_DiffuseStrength"), 3);
            Object.Destroy(root);
        }

        private static SkinnedMeshRenderer AddSkinnedMesh(GameObject owner, Transform bone, int vertexCount)
        {
            // Vertices and uvs are all zero and there is one triangle (0, 1, 2) whatever the
            // count; the single identity bind pose matches the single bone.
            var mesh = new Mesh {vertices = new Vector3[vertexCount], uv = new Vector2[vertexCount], triangles = new[] {0, 1, 2}};
            mesh.boneWeights = new BoneWeight[vertexCount];
            mesh.bindposes = new[] {Matrix4x4.identity};
            var renderer = owner.AddComponent<SkinnedMeshRenderer>();
            renderer.sharedMesh = mesh;
            renderer.bones = new[] {bone};
            renderer.sharedMaterial = new Material(Shader.Find("Test/Diffuse"));
            return renderer;
        }

        [Fact]
        public void MergingACharacterWhoseRootHasASkinnedMeshKeepsTheMergedRendererOnTheRoot()
        {
            // Like the character model prefab: the root carries a skinned mesh, a child another.
            var root = new GameObject("Character");
            var hips = new GameObject("Hips");
            hips.transform.SetParent(root.transform, false);
            AddSkinnedMesh(root, hips.transform, 3);
            var head = new GameObject("Head");
            head.transform.SetParent(root.transform, false);
            AddSkinnedMesh(head, hips.transform, 4);

            CharacterMerger.MergeSkinnedMeshRenderers(root, false, 64, 64);
            // Unity carries out Object.Destroy at the end of a frame, so one frame runs before the
            // root's renderer is read.
            EngineLoop.RunFrames(1);

            var merged = root.GetComponent<SkinnedMeshRenderer>();
            Assert.NotNull(merged);
            Assert.Equal(7, merged.sharedMesh.vertexCount);
            Object.Destroy(root);
        }

        [Fact]
        public void CombiningASkinnedMeshOfTwoSubMeshesWithAStaticMeshGivesOneMeshWithTheirColors()
        {
            var root = new GameObject("Character");
            var body = new GameObject("Body");
            body.transform.SetParent(root.transform, false);
            var skinned = AddSkinnedMesh(body, body.transform, 4).sharedMesh;
            // Adds a second sub-mesh (1, 2, 3) beside the first (0, 1, 2), so the combiner has to
            // handle more than one sub-mesh.
            skinned.SetTriangles(new[] {1, 2, 3}, 1);
            skinned.colors = new[] {Color.red, Color.red, Color.red, Color.red};
            var hat = MakePart(root, "Hat", 3, Vector3.zero);
            hat.GetComponent<MeshFilter>().sharedMesh.colors = new[] {Color.blue, Color.blue, Color.blue};

            var combined = SkinnedMeshCombiner.CombineSkin(root, new Material(Shader.Find("Test/Diffuse")));

            var colors = combined.colors;
            // 4 red skinned vertices and 3 blue hat vertices make 7; index 3 is the skinned mesh's
            // last vertex and 4 the hat's first, so the skinned mesh's colors come first.
            Assert.Equal(7, colors.Length);
            Assert.Equal(Color.red, colors[3]);
            Assert.Equal(Color.blue, colors[4]);
            Object.Destroy(root);
        }
    }
}
