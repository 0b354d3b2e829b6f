/*
 * Turns the rule book into a NavigationField in three steps. First it takes the bounds of the
 * static colliders, spawn zones, explosive barrels and ammo power-ups, each widened by its radius.
 * Then it pads those bounds by a margin on every side. Last, it tests each cell centre against the
 * static circle and box colliders. Only those colliders block cells; zones, barrels and power-ups
 * only widen the grid.
 */
using System;
using Volatile;

namespace Aftermath.Common.WorldState.Ai.Pathfinding
{
    /// <summary>
    /// Builds the navigation grid from the rule book's static colliders: a cell is walkable when a
    /// bot of the given diameter standing at its centre touches no wall.
    /// </summary>
    public class NavigationFieldFactory
    {
        /// <summary>
        /// Cells kept around the outermost wall, spawn zone and map object.
        /// </summary>
        private const int Margin = 2;

        public NavigationField CreateNavigationField(Vector2 cellSize, float agentDiameter, RuleBook.TableSet ruleBook)
        {
            // A missing grid size falls back to cells as wide as the bot.
            var fallback = agentDiameter > 0f ? agentDiameter : 1f;
            if (cellSize.x <= 0f || cellSize.y <= 0f)
            {
                cellSize = new Vector2(fallback, fallback);
            }

            var min = new Vector2(float.MaxValue, float.MaxValue);
            var max = new Vector2(float.MinValue, float.MinValue);
            foreach (var box in ruleBook.StaticBoxCollider)
            {
                var transform = ruleBook.Transform[box.Key];
                // The box is bounded by a circle of half its diagonal, so the bound holds at any
                // rotation. For example, a 6 by 8 box gets radius 5.
                var radius = box.Value.Size.magnitude * 0.5f;
                Grow(ref min, ref max, transform.Position, radius);
            }

            foreach (var circle in ruleBook.StaticCircleCollider)
            {
                Grow(ref min, ref max, ruleBook.Transform[circle.Key].Position, circle.Value.Radius);
            }

            foreach (var zone in ruleBook.SpawnZone.ComponentValues)
            {
                Grow(ref min, ref max, zone.Centre, zone.Size.magnitude * 0.5f);
            }

            foreach (var barrel in ruleBook.ExplosiveBarrelStats.ComponentValues)
            {
                Grow(ref min, ref max, barrel.Center, barrel.ColliderRadius);
            }

            foreach (var powerUp in ruleBook.AmmoPowerUpStats.ComponentValues)
            {
                Grow(ref min, ref max, powerUp.Center, powerUp.ColliderRadius);
            }

            // With no entries at all, min stays at MaxValue. The bounds then collapse to the
            // origin, which gives a 5 by 5 grid of margin cells.
            if (min.x > max.x)
            {
                min = Vector2.zero;
                max = Vector2.zero;
            }

            var origin = new Vector2(min.x - Margin * cellSize.x, min.y - Margin * cellSize.y);
            // The extra one is needed because cells sit on grid points at both ends. For example,
            // a span of 10 with cell size 2 gives 5 + 4 + 1 = 10 cells, whose centres run from min
            // - 4 to max + 4.
            var width = (int) Math.Ceiling((max.x - min.x) / cellSize.x) + 2 * Margin + 1;
            var height = (int) Math.Ceiling((max.y - min.y) / cellSize.y) + 2 * Margin + 1;

            // A diameter of zero or less makes the radius zero or less. A circle then blocks only
            // points strictly inside it.
            var agentRadius = agentDiameter * 0.5f;
            var walkable = new bool[width, height];
            for (var x = 0; x < width; x++)
            {
                for (var y = 0; y < height; y++)
                {
                    var point = new Vector2(origin.x + x * cellSize.x, origin.y + y * cellSize.y);
                    walkable[x, y] = IsFree(point, agentRadius, ruleBook);
                }
            }

            return new NavigationField(origin, cellSize, walkable);
        }

        private static void Grow(ref Vector2 min, ref Vector2 max, Vector2 centre, float radius)
        {
            min = new Vector2(Math.Min(min.x, centre.x - radius), Math.Min(min.y, centre.y - radius));
            max = new Vector2(Math.Max(max.x, centre.x + radius), Math.Max(max.y, centre.y + radius));
        }

        private static bool IsFree(Vector2 point, float agentRadius, RuleBook.TableSet ruleBook)
        {
            foreach (var circle in ruleBook.StaticCircleCollider)
            {
                var centre = ruleBook.Transform[circle.Key].Position;
                var reach = circle.Value.Radius + agentRadius;
                // The comparison is strict, so a centre exactly one reach away is still free.
                if ((point - centre).sqrMagnitude < reach * reach)
                {
                    return false;
                }
            }

            foreach (var box in ruleBook.StaticBoxCollider)
            {
                var transform = ruleBook.Transform[box.Key];
                var delta = point - transform.Position;
                // Rotates the offset by minus the box angle, which brings it into the box's
                // unrotated frame.
                var cos = Mathf.Cos(transform.Angle);
                var sin = Mathf.Sin(transform.Angle);
                // The point in the box's own axes, then its distance to the box.
                var localX = delta.x * cos + delta.y * sin;
                var localY = -delta.x * sin + delta.y * cos;
                var half = box.Value.Size * 0.5f;
                var outX = Math.Max(Math.Abs(localX) - half.x, 0f);
                var outY = Math.Max(Math.Abs(localY) - half.y, 0f);
                // The second test catches centres inside the box or on its edge. There the
                // distance is zero and the first test fails when the agent radius is zero.
                if (outX * outX + outY * outY < agentRadius * agentRadius || (outX == 0f && outY == 0f))
                {
                    return false;
                }
            }

            return true;
        }
    }
}
