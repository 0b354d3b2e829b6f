/*
 * Builds a quadtree of the Obstacle components under this object and uses it to render obstacle
 * shadows into a caller-supplied texture. Start builds the tree once. RenderObstacleShadows is
 * then called with a world rectangle and a light position. It culls obstacles against the tree and
 * turns each hit into a matrix scaled into 0..1 texture space. It draws the shadows in batches of
 * prebuilt multi-copy meshes, then runs an extract pass and a blur pass through two temporary
 * render targets. The static Instance property exposes the first ObstacleMap that ran Awake.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

namespace Assets.Aftermath.Code.Graphics {
    /// <summary>
    /// The tree, command buffer, material and scratch lists are all per-component state. They are
    /// built in Awake and Start and reused by every RenderObstacleShadows call.
    /// </summary>
    public class ObstacleMap : MonoBehaviour {
        /// <summary>
        /// Inf and Sup are the node's min and max corners in the world XZ plane, stored as x and y.
        /// </summary>
        public class QuadTreeNode {
            public Vector2 Inf;
            public Vector2 Sup;

            /// <summary>
            /// After Subdivide, a split node holds four children and a leaf has null here. A node
            /// stopped by the depth cap keeps an empty list.
            /// </summary>
            public List<QuadTreeNode> Children = new List<QuadTreeNode>();
            /// <summary>
            /// After Subdivide, only nodes that did not split keep their list; split nodes have
            /// null here.
            /// </summary>
            public List<Obstacle> Obstacles = new List<Obstacle>();
        }

        /// <summary>
        /// A node is split only when it holds strictly more obstacles than this.
        /// </summary>
        [SerializeField] private int _numObstaclesInQuadTreeSector = 8;
        /// <summary>
        /// This value and the next one are only forwarded to the shader as global floats on each
        /// render.
        /// </summary>
        [SerializeField] private float _outerOutlineWidth = 0.01f;
        [SerializeField] private float _distanceToInfinity = 1.0f;

        /// <summary>
        /// Set by the first ObstacleMap to run Awake and cleared when that same component is
        /// destroyed.
        /// </summary>
        private static ObstacleMap _instance = null;

        public static ObstacleMap Instance {
            get { return _instance; }
        }

        private QuadTreeNode _root;

        /// <summary>
        /// Created lazily on the first render and cleared and refilled on every call. It is
        /// released in OnDestroy.
        /// </summary>
        private CommandBuffer _commandBuffer;

        private Material _obstacleShadowMaterial;

        /// <summary>
        /// Shader property IDs are looked up once and reused for every command.
        /// </summary>
        private static class Uniforms {
            internal static readonly int _MainTex = Shader.PropertyToID("_MainTex");
            internal static readonly int _FogOfWarOuterOutlineWidth = Shader.PropertyToID("_FogOfWarOuterOutlineWidth");
            internal static readonly int _FogOfWarDistanceToInfinity = Shader.PropertyToID("_FogOfWarDistanceToInfinity");
            internal static readonly int _LightPos = Shader.PropertyToID("_LightPos");
            internal static readonly int _InstanceToWorld = Shader.PropertyToID("_InstanceToWorld");
            internal static readonly int _TemporaryRT0 = Shader.PropertyToID("_TemporaryRT0");
            internal static readonly int _TemporaryRT1 = Shader.PropertyToID("_TemporaryRT1");
        }

        /// <summary>
        /// Pass indices into the ObstacleShadow shader. ObstacleShadow has no initializer, so it is
        /// 0.
        /// </summary>
        private static class ShaderPass {
            internal static readonly int ObstacleShadow;
            internal static readonly int ObstacleShadowInstances = 1;
            internal static readonly int ObstacleShape = 2;
            internal static readonly int ExtractShadow = 3;
            internal static readonly int BlurShadow = 4;
        }

        /// <summary>
        /// One matrix per entry of _obstacleList, in the same order, rebuilt on each render.
        /// </summary>
        private List<Matrix4x4> _obstacleMatrices = new List<Matrix4x4>();

        /// <summary>
        /// This list and the set below are per-render scratch used to cull obstacles without
        /// duplicates. The list keeps first-visit order and is also drawn by OnDrawGizmos.
        /// </summary>
        private List<Obstacle> _obstacleList = new List<Obstacle>();
        private HashSet<Obstacle> _obstacleSet = new HashSet<Obstacle>();

        /// <summary>
        /// Index k holds a mesh with 2^k copies of the shadow quad set, so index 0 is the single
        /// mesh and index 5 has 32 copies.
        /// </summary>
        private Mesh[] _rectShadowMeshInstances = new Mesh[0];
        /// <summary>
        /// Sized to the largest batch of 32. Slots beyond the current batch keep matrices from
        /// earlier batches.
        /// </summary>
        private Matrix4x4[] _instanceMatrices = new Matrix4x4[32];

        /// <summary>
        /// Compares centres against summed half extents on each axis. Boxes that only touch count
        /// as not overlapping.
        /// </summary>
        private static bool OverlapAABB(Vector2 inf0, Vector2 sup0, Vector2 inf1, Vector2 sup1) {
            var halfWidth0 = (sup0.x - inf0.x) * 0.5f;
            var halfWidth1 = (sup1.x - inf1.x) * 0.5f;
            var diffX = (inf0.x + halfWidth0) - (inf1.x + halfWidth1);
            var diffAbsX = (halfWidth0 + halfWidth1) - Mathf.Abs(diffX);
            // Example: x ranges [0,1] and [1,2] give half widths 0.5 and 0.5 and a centre gap of
            // 1. That yields 1 - 1 = 0, so the result is false.
            if (diffAbsX <= 0) {
                return false; // gap found
            }

            var halfHeight0 = (sup0.y - inf0.y) * 0.5f;
            var halfHeight1 = (sup1.y - inf1.y) * 0.5f;
            var diffY = (inf0.y + halfHeight0) - (inf1.y + halfHeight1);
            var diffAbsY = (halfHeight0 + halfHeight1) - Mathf.Abs(diffY);
            if (diffAbsY <= 0) {
                return false; // gap found
            }

            return true;
        }

        /// <summary>
        /// Separating axis test for two quads given as four corners each. It uses the normals of
        /// edges 0→1 and 0→3 of each quad, so corner 0 must be adjacent to corners 1 and 3 in both
        /// arrays.
        /// </summary>
        private static bool SAT(Vector2[] rect0, Vector2[] rect1) {
            var edge = new Vector2(0, 0);
            var axis = new Vector2(0, 0);

            // For each edge
            for (var edgeIndex = 0; edgeIndex < 4; ++edgeIndex) {
                // Only two axes per quad are needed, because the opposite edges of a rectangle
                // give the same axes.
                switch (edgeIndex) {
                    case 0:
                        edge = rect0[1] - rect0[0];
                        axis.Set(-edge.y, edge.x);
                        break;

                    case 1:
                        edge = rect0[3] - rect0[0];
                        axis.Set(-edge.y, edge.x);
                        break;

                    case 2:
                        edge = rect1[1] - rect1[0];
                        axis.Set(-edge.y, edge.x);
                        break;

                    case 3:
                        edge = rect1[3] - rect1[0];
                        axis.Set(-edge.y, edge.x);
                        break;
                }

                // Project the first rectangle onto the axis
                var mina0 = Vector2.Dot(axis, rect0[0]);
                var maxa0 = Vector2.Dot(axis, rect0[1]);
                var mina1 = Vector2.Dot(axis, rect0[2]);
                var maxa1 = Vector2.Dot(axis, rect0[3]);

                // All four corners are projected, because the extreme points along an arbitrary
                // axis can be any two of them.
                var mina = Mathf.Min(mina0, Mathf.Min(maxa0, Mathf.Min(mina1, maxa1)));
                var maxa = Mathf.Max(mina0, Mathf.Max(maxa0, Mathf.Max(mina1, maxa1)));

                // Project the second rectangle onto the axis
                var minb0 = Vector2.Dot(axis, rect1[0]);
                var maxb0 = Vector2.Dot(axis, rect1[1]);
                var minb1 = Vector2.Dot(axis, rect1[2]);
                var maxb1 = Vector2.Dot(axis, rect1[3]);

                var minb = Mathf.Min(minb0, Mathf.Min(maxb0, Mathf.Min(minb1, maxb1)));
                var maxb = Mathf.Max(minb0, Mathf.Max(maxb0, Mathf.Max(minb1, maxb1)));

                // The intervals count as overlapping when they merely touch, unlike OverlapAABB.
                // One disjoint axis is enough to prove there is no overlap.
                var span = (mina <= maxb) && (minb <= maxa);
                if (!span) {
                    return false; // gap found
                }
            }

            return true;
        }

        /// <summary>
        /// Produces the box enclosing every obstacle's Inf and Sup points. Both points are tested
        /// against both the min and the max, so obstacles with Inf greater than Sup on an axis are
        /// still enclosed.
        /// </summary>
        private void ComputeAABB(Obstacle[] obstacles, out Vector2 inf, out Vector2 sup) {
            // With no obstacles, the result is a zero-size box at the origin, and the root then
            // stays a leaf with an empty list.
            if (obstacles.Length > 0) {
                inf = obstacles[0].Inf;
                sup = obstacles[0].Sup;
            } else {
                inf = Vector2.zero;
                sup = Vector2.zero;
            }

            for (var obstacleIndex = 1; obstacleIndex < obstacles.Length; ++obstacleIndex) {
                var obsInf = obstacles[obstacleIndex].Inf;
                var obsSup = obstacles[obstacleIndex].Sup;

                inf.x = (obsInf.x < inf.x) ? obsInf.x : inf.x;
                inf.y = (obsInf.y < inf.y) ? obsInf.y : inf.y;

                inf.x = (obsSup.x < inf.x) ? obsSup.x : inf.x;
                inf.y = (obsSup.y < inf.y) ? obsSup.y : inf.y;

                sup.x = (obsInf.x > sup.x) ? obsInf.x : sup.x;
                sup.y = (obsInf.y > sup.y) ? obsInf.y : sup.y;

                sup.x = (obsSup.x > sup.x) ? obsSup.x : sup.x;
                sup.y = (obsSup.y > sup.y) ? obsSup.y : sup.y;
            }
        }

        /// <summary>
        /// Replaces the list's contents rather than appending to them.
        /// </summary>
        private void CopyToList<T>(T[] arr, List<T> list) {
            list.Clear();
            for (var index = 0; index < arr.Length; ++index) {
                list.Add(arr[index]);
            }
        }

        /// <summary>
        /// Recursively splits an overfull node into four equal quadrants. Each child takes every
        /// parent obstacle that SAT reports as overlapping it, so an obstacle that straddles a
        /// boundary lands in several children.
        /// </summary>
        private void Subdivide(QuadTreeNode quadTreeNode, int quadTreeDepth) {
            // Stops recursion when many obstacles overlap one spot. A node stopped here keeps both
            // its Obstacles list and an empty Children list.
            if (quadTreeDepth >= 32)
                return;

            if (quadTreeNode.Obstacles.Count > _numObstaclesInQuadTreeSector) {
                var OBB = new Vector2[4];

                for (var x = 0; x < 2; ++x) {
                    for (var y = 0; y < 2; ++y) {
                        var child = new QuadTreeNode();

                        // Quadrants are created in (x,y) order (0,0),(0,1),(1,0),(1,1). For a node
                        // spanning x 0..10, the x=1 children start at 5 and end at 10.
                        child.Inf.x = quadTreeNode.Inf.x + (quadTreeNode.Sup.x - quadTreeNode.Inf.x) * 0.5f * x;
                        child.Inf.y = quadTreeNode.Inf.y + (quadTreeNode.Sup.y - quadTreeNode.Inf.y) * 0.5f * y;

                        child.Sup.x = child.Inf.x + (quadTreeNode.Sup.x - quadTreeNode.Inf.x) * 0.5f;
                        child.Sup.y = child.Inf.y + (quadTreeNode.Sup.y - quadTreeNode.Inf.y) * 0.5f;

                        // Corners are set in order around the rectangle, which satisfies SAT's
                        // requirement that corner 0 neighbours corners 1 and 3.
                        OBB[0].Set(child.Inf.x, child.Inf.y);
                        OBB[1].Set(child.Inf.x, child.Sup.y);
                        OBB[2].Set(child.Sup.x, child.Sup.y);
                        OBB[3].Set(child.Sup.x, child.Inf.y);

                        for (var obstacleIndex = 0; obstacleIndex < quadTreeNode.Obstacles.Count; ++obstacleIndex) {
                            var overlap = SAT(OBB, quadTreeNode.Obstacles[obstacleIndex].Corners);
                            if (overlap) {
                                child.Obstacles.Add(quadTreeNode.Obstacles[obstacleIndex]);
                            }
                        }

                        quadTreeNode.Children.Add(child);

                        // Depth-first: each child is fully subdivided before its next sibling is
                        // created.
                        Subdivide(child, quadTreeDepth + 1);
                    }
                }

                // The obstacles now live only in the children. CollectObstacles skips this null
                // list and descends instead.
                quadTreeNode.Obstacles = null;
            } else {
                quadTreeNode.Children = null;
            }
        }

        /// <summary>
        /// Draws each node's box in world space at this object's height, recursing into children.
        /// </summary>
        private void DrawQuadTreeNodeGizmo(QuadTreeNode quadTreeNode) {
            if (quadTreeNode == null)
                return;

            Gizmos.color = Color.yellow;
            Gizmos.matrix = Matrix4x4.identity;
            Gizmos.DrawWireCube(
                new Vector3(quadTreeNode.Inf.x + (quadTreeNode.Sup.x - quadTreeNode.Inf.x) * 0.5f,
                    transform.position.y,
                    quadTreeNode.Inf.y + (quadTreeNode.Sup.y - quadTreeNode.Inf.y) * 0.5f),
                new Vector3((quadTreeNode.Sup.x - quadTreeNode.Inf.x), transform.position.y,
                    (quadTreeNode.Sup.y - quadTreeNode.Inf.y)));

            if (quadTreeNode.Children != null) {
                for (var childIndex = 0; childIndex < quadTreeNode.Children.Count; ++childIndex) {
                    DrawQuadTreeNodeGizmo(quadTreeNode.Children[childIndex]);
                }
            }
        }

        /// <summary>
        /// Builds a 24-vertex mesh with 48 indices, forming eight two-triangle quads labelled by
        /// compass direction. Each quad's six indices are offset by 0, 6, 12 or 18, so each pair of
        /// quads uses its own six vertices. The normals and the repeating red, green, blue colours
        /// are per-vertex data read by the shader.
        /// </summary>
        public static Mesh CreateRectShadowMesh() {
            var mesh = new Mesh {
                vertices = new[] {
                    new Vector3(-0.5f, -0.5f, 0), // 0
                    new Vector3(-0.5f, -0.5f, 0), // 1
                    new Vector3(-0.5f, -0.5f, 0), // 2
                    new Vector3(-0.5f, +0.5f, 0), // 3
                    new Vector3(-0.5f, +0.5f, 0), // 4
                    new Vector3(-0.5f, +0.5f, 0), // 5
                    new Vector3(-0.5f, +0.5f, 0), // 6
                    new Vector3(-0.5f, +0.5f, 0), // 7
                    new Vector3(-0.5f, +0.5f, 0), // 8

                    new Vector3(+0.5f, +0.5f, 0), // 9
                    new Vector3(+0.5f, +0.5f, 0), // 10
                    new Vector3(+0.5f, +0.5f, 0), // 11
                    new Vector3(+0.5f, +0.5f, 0), // 12
                    new Vector3(+0.5f, +0.5f, 0), // 13
                    new Vector3(+0.5f, +0.5f, 0), // 14
                    new Vector3(+0.5f, -0.5f, 0), // 15
                    new Vector3(+0.5f, -0.5f, 0), // 16
                    new Vector3(+0.5f, -0.5f, 0), // 17
                    new Vector3(+0.5f, -0.5f, 0), // 18
                    new Vector3(+0.5f, -0.5f, 0), // 19
                    new Vector3(+0.5f, -0.5f, 0), // 20
                    new Vector3(-0.5f, -0.5f, 0), // 21
                    new Vector3(-0.5f, -0.5f, 0), // 22
                    new Vector3(-0.5f, -0.5f, 0), // 23
                },

                normals = new[] {
                    new Vector3(-1, 0, 0), // 0
                    new Vector3(-1, 0, 0), // 1
                    new Vector3(-1, 0, 0), // 2
                    new Vector3(-1, 0, 0), // 3
                    new Vector3(-1, 0, 0), // 4
                    new Vector3(-1, 0, 0), // 5
                    new Vector3(0, +1, 0), // 6
                    new Vector3(0, +1, 0), // 7
                    new Vector3(0, +1, 0), // 8
                    new Vector3(0, +1, 0), // 9
                    new Vector3(0, +1, 0), // 10
                    new Vector3(0, +1, 0), // 11
                    new Vector3(+1, 0, 0), // 12
                    new Vector3(+1, 0, 0), // 13
                    new Vector3(+1, 0, 0), // 14
                    new Vector3(+1, 0, 0), // 15
                    new Vector3(+1, 0, 0), // 16
                    new Vector3(+1, 0, 0), // 17
                    new Vector3(0, -1, 0), // 18
                    new Vector3(0, -1, 0), // 19
                    new Vector3(0, -1, 0), // 20
                    new Vector3(0, -1, 0), // 21
                    new Vector3(0, -1, 0), // 22
                    new Vector3(0, -1, 0), // 23
                },

                colors = new[] {
                    Color.red, Color.green, Color.blue,
                    Color.red, Color.green, Color.blue,
                    Color.red, Color.green, Color.blue,
                    Color.red, Color.green, Color.blue,
                    Color.red, Color.green, Color.blue,
                    Color.red, Color.green, Color.blue,
                    Color.red, Color.green, Color.blue,
                    Color.red, Color.green, Color.blue,
                },

                triangles = new[] {
                    0 + 0, 1 + 0, 4 + 0, 4 + 0, 3 + 0, 0 + 0, // NW
                    1 + 0, 2 + 0, 5 + 0, 5 + 0, 4 + 0, 1 + 0, // N

                    0 + 6, 1 + 6, 4 + 6, 4 + 6, 3 + 6, 0 + 6, // NE
                    1 + 6, 2 + 6, 5 + 6, 5 + 6, 4 + 6, 1 + 6, // E

                    0 + 12, 1 + 12, 4 + 12, 4 + 12, 3 + 12, 0 + 12, // SE
                    1 + 12, 2 + 12, 5 + 12, 5 + 12, 4 + 12, 1 + 12, // S

                    0 + 18, 1 + 18, 4 + 18, 4 + 18, 3 + 18, 0 + 18, // SW
                    1 + 18, 2 + 18, 5 + 18, 5 + 18, 4 + 18, 1 + 18 // W
                }
            };

            // Bounds are computed from the positions above.
            mesh.RecalculateBounds();

            return mesh;
        }

        /// <summary>
        /// Concatenates numInstances copies of the mesh into one mesh. Example: with the 24-vertex
        /// shadow mesh and numInstances 4, it gives 96 vertices and 192 indices. The source mesh
        /// must have normals and colours for every vertex, since both arrays are indexed per
        /// vertex.
        /// </summary>
        public static Mesh CreateInstancingMesh(Mesh mesh, int numInstances) {
            var indices = mesh.triangles;
            var numIndices = indices.Length;

            var src_vertices = mesh.vertices;
            var src_normals = mesh.normals;
            var src_colors = mesh.colors;
            var numVertices = src_vertices.Length;

            var vertices = new Vector3[numVertices * numInstances];
            var normals = new Vector3[numVertices * numInstances];
            var colors = new Color[numVertices * numInstances];
            var uv = new Vector2[numVertices * numInstances];
            var newIndices = new int[numIndices * numInstances];

            for (var instanceIndex = 0; instanceIndex < numInstances; ++instanceIndex) {
                var baseVertexIndex = instanceIndex * numVertices;
                var baseIndexIndex = instanceIndex * numIndices;
                // Both UV components hold the copy's index, which is the only attribute that
                // differs between copies.
                var newUV = new Vector2(instanceIndex, instanceIndex);

                for (var vertexIndex = 0; vertexIndex < numVertices; ++vertexIndex) {
                    vertices[baseVertexIndex + vertexIndex] = src_vertices[vertexIndex];
                    normals[baseVertexIndex + vertexIndex] = src_normals[vertexIndex];
                    colors[baseVertexIndex + vertexIndex] = src_colors[vertexIndex];
                    uv[baseVertexIndex + vertexIndex] = newUV;
                }

                for (var indexIndex = 0; indexIndex < numIndices; ++indexIndex) {
                    // Indices are shifted by the copy's first vertex. In copy 2 of a 24-vertex
                    // mesh, index 5 becomes 53.
                    newIndices[baseIndexIndex + indexIndex] = baseVertexIndex + indices[indexIndex];
                }
            }

            var instanceRectShadowMesh = new Mesh {
                vertices = vertices,
                normals = normals,
                colors = colors,
                uv = uv,
                triangles = newIndices,
            };

            instanceRectShadowMesh.RecalculateBounds();
            return instanceRectShadowMesh;
        }
        
        /// <summary>
        /// Prebuilds the meshes used for each batch size and loads the shadow shader from
        /// Resources. The shader is needed before the first render.
        /// </summary>
        private void Awake() {
            var rectShadowMesh = ObstacleMap.CreateRectShadowMesh();
            // The order here must match the numInstances-to-index mapping in
            // RenderObstacleShadows, where 1, 2, 4, 8, 16 and 32 map to 0 through 5.
            _rectShadowMeshInstances = new[] {
                rectShadowMesh,
                ObstacleMap.CreateInstancingMesh(rectShadowMesh, 2),
                ObstacleMap.CreateInstancingMesh(rectShadowMesh, 4),
                ObstacleMap.CreateInstancingMesh(rectShadowMesh, 8),
                ObstacleMap.CreateInstancingMesh(rectShadowMesh, 16),
                ObstacleMap.CreateInstancingMesh(rectShadowMesh, 32),
            };

            _obstacleShadowMaterial = new Material(Resources.Load<Shader>("Shaders/ObstacleShadow"));
            // A later ObstacleMap does not replace an existing instance.
            if (_instance == null) {
                _instance = this;
            }
        }

        /// <summary>
        /// Builds the tree once from the Obstacle components found under this object at start.
        /// Nothing in this class rebuilds it, so culling uses those obstacles and their Inf and Sup
        /// values at this moment.
        /// </summary>
        private void Start() {
            var obstacles = GetComponentsInChildren<Obstacle>();

            _root = new QuadTreeNode();

            // The root covers exactly the obstacles' combined bounds.
            ComputeAABB(obstacles, out _root.Inf, out _root.Sup);
            CopyToList(obstacles, _root.Obstacles);

            Subdivide(_root, 0);
        }

        /// <summary>
        /// Releases the lazily created command buffer and gives up the singleton slot only if this
        /// component holds it.
        /// </summary>
        private void OnDestroy() {
            if (_commandBuffer != null) {
                _commandBuffer.Release();
                _commandBuffer = null;
            }

            if (_instance == this) {
                _instance = null;
            }
        }

        /// <summary>
        /// Draws the tree in yellow, then the obstacles from the last render as flat red boxes in
        /// each obstacle's own transform.
        /// </summary>
        private void OnDrawGizmos() {
            DrawQuadTreeNodeGizmo(_root);

            Gizmos.color = Color.red;
            for (var obstacleIndex = 0; obstacleIndex < _obstacleList.Count; ++obstacleIndex) {
                Gizmos.matrix = _obstacleList[obstacleIndex].transform.localToWorldMatrix;
                Gizmos.DrawCube(Vector3.zero,
                    new Vector3(_obstacleList[obstacleIndex].Width, 0.0f, _obstacleList[obstacleIndex].Height));
            }
        }

        /// <summary>
        /// Walks every node whose box overlaps the query rectangle and adds the obstacles stored
        /// there to the scratch list. An obstacle stored in several leaves is added once.
        /// </summary>
        private void CollectObstacles(QuadTreeNode quadTreeNode, Vector2 inf, Vector2 sup) {
            // A node that misses the rectangle prunes its whole subtree.
            if (OverlapAABB(inf, sup, quadTreeNode.Inf, quadTreeNode.Sup)) {
                if (quadTreeNode.Obstacles != null) {
                    for (var obstacleIndex = 0; obstacleIndex < quadTreeNode.Obstacles.Count; ++obstacleIndex) {
                        var obstacle = quadTreeNode.Obstacles[obstacleIndex];
                        // The set prevents duplicates when an obstacle spans several visited
                        // leaves.
                        if (!_obstacleSet.Contains(obstacle)) {
                            _obstacleSet.Add(obstacle);
                            _obstacleList.Add(obstacle);
                        }
                    }
                }

                if (quadTreeNode.Children != null) {
                    for (var childIndex = 0; childIndex < quadTreeNode.Children.Count; ++childIndex) {
                        CollectObstacles(quadTreeNode.Children[childIndex], inf, sup);
                    }
                }
            }
        }

        /// <summary>
        /// Renders shadows for the world rectangle inf..sup into shadowTexture and executes the
        /// commands immediately. The rectangle is mapped to 0..1 on both axes, so sup must exceed
        /// inf on each axis or the divisions below are by zero.
        /// </summary>
        public void RenderObstacleShadows(RenderTexture shadowTexture, Vector2 inf, Vector2 sup, Vector2 lightPos,
            Vector2 lightDir) {
            var dimensions = sup - inf;

            // Example: with inf (10,20), sup (30,60) and a light at (20,30), the light becomes
            // (10,10), then (0.5,0.25) after scaling.
            lightPos -= inf;

            // re-normalization
            lightPos.x = lightPos.x * ((float) 1 / dimensions.x);
            lightPos.y = lightPos.y * ((float) 1 / dimensions.y);


            // A single command buffer is reused across calls, and Clear below drops the previous
            // call's commands.
            if (_commandBuffer == null) {
                _commandBuffer = new CommandBuffer();
                _commandBuffer.name = "ObstacleShadows";
            }

            GL.LoadOrtho();

            _commandBuffer.Clear();
            _commandBuffer.GetTemporaryRT((int) Uniforms._TemporaryRT0, shadowTexture.width, shadowTexture.height, 0,
                FilterMode.Point, RenderTextureFormat.ARGB32);
            _commandBuffer.SetRenderTarget(Uniforms._TemporaryRT0);
            // Only colour is cleared, to (0,1,0,0), because no depth buffer is requested.
            _commandBuffer.ClearRenderTarget(false, true, new Color(0, 1, 0, 0));
            _commandBuffer.SetGlobalFloat(Uniforms._FogOfWarOuterOutlineWidth, _outerOutlineWidth);
            _commandBuffer.SetGlobalFloat(Uniforms._FogOfWarDistanceToInfinity, _distanceToInfinity);
            _commandBuffer.SetGlobalVector(Uniforms._LightPos, lightPos);

            // The culling scratch state is reset, so gizmos afterwards show only this call's
            // obstacles.
            _obstacleList.Clear();
            _obstacleSet.Clear();
            _obstacleMatrices.Clear();

            // culling
            if (_root != null) {
                CollectObstacles(_root, inf, sup);
            }

            var position = Vector3.zero;
            var scale = Vector3.zero;
            var rot = Quaternion.identity;

            for (var obstacleIndex = 0; obstacleIndex < _obstacleList.Count; ++obstacleIndex) {
                var obstacle = _obstacleList[obstacleIndex];
                var obstacleTransform = obstacle.transform;
                // The yaw is measured from the obstacle's forward to world forward around world
                // up. It is reapplied as a Z rotation in the texture plane.
                var rotationYAngle = Vector3.SignedAngle(obstacleTransform.forward, Vector3.forward, Vector3.up);
                // World x and z are mapped into the 0..1 rectangle the same way as the light
                // position. Width and Height are scaled by the rectangle size.
                var obstaclePosition = obstacleTransform.position;

                // re-normalization of the position, origin and attitude of the obstacle
                position.Set((obstaclePosition.x - inf.x) / dimensions.x, (obstaclePosition.z - inf.y) / dimensions.y, 0.0f);

                scale.Set(obstacle.Width / dimensions.x, obstacle.Height / dimensions.y, 1f);

                rot = Quaternion.Euler(0, 0, rotationYAngle);

                _obstacleMatrices.Add(Matrix4x4.TRS(position, rot, scale));
            }

            var obstacleIndexCounter = 0;
            // Each pass takes the largest prebuilt batch that the remaining count strictly
            // exceeds. Example: 45 obstacles give batches of 32, 8 and 4, then a single draw.
            while (_obstacleList.Count - obstacleIndexCounter > 0) {
                var subInstanceCount = _obstacleList.Count - obstacleIndexCounter;

                var numInstances = 0;
                if (subInstanceCount > 32) {
                    numInstances = 32;
                } else if (subInstanceCount > 16) {
                    numInstances = 16;
                } else if (subInstanceCount > 8) {
                    numInstances = 8;
                } else if (subInstanceCount > 4) {
                    numInstances = 4;
                } else if (subInstanceCount > 2) {
                    numInstances = 2;
                } else {
                    numInstances = 1;
                }

                // Batched draws read their matrices from the global _InstanceToWorld array, with
                // one slot per mesh copy.
                if (numInstances > 1) {
                    for (var instanceIndex = 0; instanceIndex < numInstances; ++instanceIndex) {
                        _instanceMatrices[instanceIndex] = _obstacleMatrices[obstacleIndexCounter + instanceIndex];
                    }

                    _commandBuffer.SetGlobalMatrixArray(Uniforms._InstanceToWorld, _instanceMatrices);

                } else {
                    // A single draw passes its matrix directly to DrawMesh and uses pass 0, which
                    // is the non-instanced shadow pass.
                    _instanceMatrices[0] = _obstacleMatrices[obstacleIndexCounter];
                }



                // Each case selects the mesh with exactly numInstances copies, matching the order
                // of the array built in Awake.
                switch (numInstances) {
                    case 32:
                        _commandBuffer.DrawMesh(_rectShadowMeshInstances[5], _instanceMatrices[0], _obstacleShadowMaterial,
                            0, ShaderPass.ObstacleShadowInstances);
                        break;
                    case 16:
                        _commandBuffer.DrawMesh(_rectShadowMeshInstances[4], _instanceMatrices[0], _obstacleShadowMaterial,
                            0, ShaderPass.ObstacleShadowInstances);
                        break;
                    case 8:
                        _commandBuffer.DrawMesh(_rectShadowMeshInstances[3], _instanceMatrices[0], _obstacleShadowMaterial,
                            0, ShaderPass.ObstacleShadowInstances);
                        break;
                    case 4:
                        _commandBuffer.DrawMesh(_rectShadowMeshInstances[2], _instanceMatrices[0], _obstacleShadowMaterial,
                            0, ShaderPass.ObstacleShadowInstances);
                        break;
                    case 2:
                        _commandBuffer.DrawMesh(_rectShadowMeshInstances[1], _instanceMatrices[0], _obstacleShadowMaterial,
                            0, ShaderPass.ObstacleShadowInstances);
                        break;
                    default:
                        _commandBuffer.DrawMesh(_rectShadowMeshInstances[0], _instanceMatrices[0], _obstacleShadowMaterial,
                            0, ShaderPass.ObstacleShadow);
                        break;
                }

                // The loop ends when every culled obstacle has been drawn, and runs zero times
                // when none were found.
                obstacleIndexCounter += numInstances;
            }

            // The second temporary target has the same size and format as the first, so the
            // extract pass maps texels one to one.
            _commandBuffer.GetTemporaryRT((int) Uniforms._TemporaryRT1, shadowTexture.width, shadowTexture.height, 0,
                FilterMode.Point, RenderTextureFormat.ARGB32);
            _commandBuffer.SetRenderTarget(Uniforms._TemporaryRT1);
            _commandBuffer.SetGlobalTexture(Uniforms._MainTex, Uniforms._TemporaryRT0);
            // This Blit extracts the shadow from the accumulated shapes into the second target.
            _commandBuffer.Blit(Uniforms._TemporaryRT0, Uniforms._TemporaryRT1, _obstacleShadowMaterial,
                ShaderPass.ExtractShadow);

            // Blur
            _commandBuffer.SetRenderTarget(shadowTexture);
            // The blur pass reads the extracted shadow and writes the final result into the
            // caller's texture.
            _commandBuffer.SetGlobalTexture(Uniforms._MainTex, Uniforms._TemporaryRT1);
            _commandBuffer.Blit(Uniforms._TemporaryRT1, shadowTexture, _obstacleShadowMaterial, ShaderPass.BlurShadow);

            // Both temporaries are released within the same buffer after their last use.
            _commandBuffer.ReleaseTemporaryRT((int) Uniforms._TemporaryRT1);
            _commandBuffer.ReleaseTemporaryRT((int) Uniforms._TemporaryRT0);

            // Runs the recorded commands now, so shadowTexture is filled by the time this method
            // returns.
            UnityEngine.Graphics.ExecuteCommandBuffer(_commandBuffer);
        }
    }
}
