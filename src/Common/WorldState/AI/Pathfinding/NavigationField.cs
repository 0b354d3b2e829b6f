/*
 * Holds a fixed grid of nodes built from a walkable mask. It maps positions to cells and finds
 * shortest paths between cells. A position maps to a cell by rounding its offset from the origin,
 * divided by the cell size. GetPath runs A* with a cost of one per straight step and the square
 * root of two per diagonal step, ranked by the octile distance. The search state lives in fields
 * that are sized once and reset on every call, so searches on one instance must not overlap.
 * Returned paths hold the grid's own node objects.
 */
using System;
using System.Collections.Generic;
using Volatile;

namespace Aftermath.Common.WorldState.Ai.Pathfinding
{
    /// <summary>
    /// A grid of nodes over the map with A* search between them. Moves go to the eight
    /// neighbours, but a diagonal may not cut the corner of an unwalkable cell.
    /// </summary>
    public class NavigationField
    {
        /// <summary>
        /// The two arrays are read in pairs. The first four entries are straight steps and the last
        /// four are diagonal steps.
        /// </summary>
        private static readonly int[] StepX = { 1, -1, 0, 0, 1, 1, -1, -1 };
        private static readonly int[] StepY = { 0, 0, 1, -1, 1, -1, 1, -1 };
        /// <summary>
        /// The cost of one diagonal step. The heuristic also uses it, so the estimate matches real
        /// move costs.
        /// </summary>
        private const float Diagonal = 1.41421356f;

        private readonly NavigationNode[,] _nodes;
        private readonly Vector2 _origin;
        private readonly Vector2 _cellSize;

        /// <summary>
        /// Per-cell search state, indexed as y * Width + x, which is the same layout that Index and
        /// the decoding in GetPath use.
        /// </summary>
        private readonly float[] _cost;
        private readonly int[] _cameFrom;
        private readonly bool[] _closed;
        /// <summary>
        /// Two parallel lists: entry i has score _openScore[i]. A cell may appear more than once
        /// after its cost improves, and the closed check in GetPath skips the older entries.
        /// </summary>
        private readonly List<int> _open = new List<int>();
        private readonly List<float> _openScore = new List<float>();

        /// <summary>
        /// origin is the centre of cell (0, 0); walkable[x, y] says which cells a bot fits in.
        /// </summary>
        public NavigationField(Vector2 origin, Vector2 cellSize, bool[,] walkable)
        {
            _origin = origin;
            _cellSize = cellSize;
            Width = walkable.GetLength(0);
            Height = walkable.GetLength(1);
            _nodes = new NavigationNode[Width, Height];
            for (var x = 0; x < Width; x++)
            {
                for (var y = 0; y < Height; y++)
                {
                    // Cell (x, y) is centred at origin plus (x, y) times the cell size. For
                    // example, with origin (-4, -4) and cell size 2, cell (1, 3) has its centre at
                    // (-2, 2).
                    var position = new Vector2(origin.x + x * cellSize.x, origin.y + y * cellSize.y);
                    _nodes[x, y] = new NavigationNode(walkable[x, y], position, x, y);
                }
            }

            _cost = new float[Width * Height];
            _cameFrom = new int[Width * Height];
            _closed = new bool[Width * Height];
        }

        public int Width { get; private set; }
        public int Height { get; private set; }

        public NavigationNode GetNode(int x, int y)
        {
            if (x < 0 || y < 0 || x >= Width || y >= Height)
            {
                return null;
            }

            return _nodes[x, y];
        }

        /// <summary>
        /// The node whose cell holds the position; positions off the grid go to the nearest edge
        /// cell. The node may be unwalkable.
        /// </summary>
        public NavigationNode GetNearestNode(Vector2 position)
        {
            // Rounds to the nearest cell centre. With origin 0 and cell size 1, 2.4 gives cell 2
            // and 2.6 gives cell 3. Math.Round sends midpoints to the even number, so 2.5 gives 2
            // and 3.5 gives 4.
            var x = (int) Math.Round((position.x - _origin.x) / _cellSize.x);
            var y = (int) Math.Round((position.y - _origin.y) / _cellSize.y);
            x = Math.Max(0, Math.Min(Width - 1, x));
            y = Math.Max(0, Math.Min(Height - 1, y));
            return _nodes[x, y];
        }

        /// <summary>
        /// The walkable node nearest the position within radius cells around its own cell.
        /// </summary>
        public bool TryGetNearestWalkableNode(Vector2 position, int radius, out NavigationNode node)
        {
            // Scans a square of (2r+1)² cells around the position's own cell and measures distance
            // from the true position, not from a cell centre. The strict < keeps the first of two
            // equal candidates. A radius of 0 checks only the centre cell, and a negative radius
            // checks nothing and returns false.
            var centre = GetNearestNode(position);
            node = null;
            var best = float.MaxValue;
            for (var dx = -radius; dx <= radius; dx++)
            {
                for (var dy = -radius; dy <= radius; dy++)
                {
                    var candidate = GetNode(centre.GridIndexX + dx, centre.GridIndexY + dy);
                    if (candidate == null || !candidate.Walkable)
                    {
                        continue;
                    }

                    var distance = (candidate.Position - position).sqrMagnitude;
                    if (distance < best)
                    {
                        best = distance;
                        node = candidate;
                    }
                }
            }

            return node != null;
        }

        /// <summary>
        /// A* from one node to another. The start may be unwalkable (a bot pressed against a
        /// wall), the goal may not.
        /// </summary>
        public NavigationPath GetPath(NavigationNode from, NavigationNode to)
        {
            // The start is never tested for walkability, because it is only expanded. Every
            // neighbour that is entered must be walkable.
            if (from == null || to == null || !to.Walkable)
            {
                return new NavigationPath(NavigationPath.NavigationResultType.InvalidNodes, null);
            }

            var start = Index(from);
            var goal = Index(to);
            // All cells are reset on every call, so each search costs at least Width * Height
            // steps, however close the goal is.
            for (var i = 0; i < _cost.Length; i++)
            {
                _cost[i] = float.MaxValue;
                _cameFrom[i] = -1;
                _closed[i] = false;
            }

            _open.Clear();
            _openScore.Clear();
            _cost[start] = 0f;
            // The priority is the cost so far plus the heuristic estimate to the goal.
            Push(start, Heuristic(start, goal));

            while (_open.Count > 0)
            {
                var current = PopBest();
                // The goal is tested when it is popped, not when it is pushed. Because the
                // heuristic never overestimates, the first time the goal is popped its cost is the
                // lowest possible.
                if (current == goal)
                {
                    return new NavigationPath(NavigationPath.NavigationResultType.Complete, Build(start, goal));
                }

                if (_closed[current])
                {
                    continue;
                }

                _closed[current] = true;
                // Decodes the index. For example, with Width 10, index 23 is cell (3, 2).
                var cx = current % Width;
                var cy = current / Width;
                for (var d = 0; d < StepX.Length; d++)
                {
                    var nx = cx + StepX[d];
                    var ny = cy + StepY[d];
                    var next = GetNode(nx, ny);
                    if (next == null || !next.Walkable)
                    {
                        continue;
                    }

                    var diagonal = StepX[d] != 0 && StepY[d] != 0;
                    // A step from (cx, cy) to (cx+1, cy+1) needs both (cx+1, cy) and (cx, cy+1) to
                    // be walkable, so a path never slips diagonally between two wall cells.
                    if (diagonal && (!_nodes[nx, cy].Walkable || !_nodes[cx, ny].Walkable))
                    {
                        continue;
                    }

                    var nextIndex = ny * Width + nx;
                    var cost = _cost[current] + (diagonal ? Diagonal : 1f);
                    if (cost < _cost[nextIndex])
                    {
                        _cost[nextIndex] = cost;
                        _cameFrom[nextIndex] = current;
                        Push(nextIndex, cost + Heuristic(nextIndex, goal));
                    }
                }
            }

            return new NavigationPath(NavigationPath.NavigationResultType.NoPath, null);
        }

        private int Index(INavigationNode node)
        {
            return node.GridIndexY * Width + node.GridIndexX;
        }

        private float Heuristic(int a, int b)
        {
            var dx = Math.Abs(a % Width - b % Width);
            var dy = Math.Abs(a / Width - b / Width);
            // Octile distance. For dx 3 and dy 1 it gives 3 + 0.414 = 3.414, which is exactly the
            // cost of one diagonal step and two straight steps.
            return Math.Max(dx, dy) + (Diagonal - 1f) * Math.Min(dx, dy);
        }

        private void Push(int index, float score)
        {
            _open.Add(index);
            _openScore.Add(score);
        }

        /// <summary>
        /// A linear scan that keeps the earliest of equal scores. Removal moves the last entry into
        /// the freed slot, so the list order changes.
        /// </summary>
        private int PopBest()
        {
            var best = 0;
            for (var i = 1; i < _openScore.Count; i++)
            {
                if (_openScore[i] < _openScore[best])
                {
                    best = i;
                }
            }

            var index = _open[best];
            var last = _open.Count - 1;
            _open[best] = _open[last];
            _openScore[best] = _openScore[last];
            _open.RemoveAt(last);
            _openScore.RemoveAt(last);
            return index;
        }

        private List<INavigationNode> Build(int start, int goal)
        {
            var path = new List<INavigationNode>();
            // Walks the back-links from the goal and stops before reaching the start, so the start
            // is left out. The i >= 0 guard stops at the -1 mark of a cell with no link.
            for (var i = goal; i != start && i >= 0; i = _cameFrom[i])
            {
                path.Add(_nodes[i % Width, i / Width]);
            }

            // When the start is the goal, the loop adds nothing. The goal is then returned as a
            // path of one node.
            if (start == goal)
            {
                path.Add(_nodes[goal % Width, goal / Width]);
            }

            path.Reverse();
            return path;
        }
    }
}
