/*
 * Precomputes, for each static box collider in the rule book, its two rotated axes and four
 * corners, and hands them to the rule book entry with the same key.
 */
using Aftermath.Common.WorldState;
using Volatile;

namespace Aftermath.Common.RuleBook
{
    public static class CollisionDataPrecalculator
    {
        public static void Precompute(TableSet ruleBook)
        {
            foreach (var kvp in ruleBook.StaticBoxCollider)
            {
                var tf = ruleBook.Transform[kvp.Key];
                var collider = kvp.Value;
                var cos = Mathf.Cos(tf.Angle);
                var sin = Mathf.Sin(tf.Angle);
                var normalX = new Vector2(cos, sin);
                var normalY = new Vector2(-sin, cos);
                var halfSize = collider.Size * 0.5f;
                // halfX and halfY are the half-size (hx, hy) and (hx, -hy) rotated by the angle;
                // e.g. angle 0 and size (4, 2) give (2, 1) and (2, -1), so the corners below are
                // (-2, 1), (-2, -1), (2, -1) and (2, 1) from the position, going around the box.
                var halfX = new Vector2(halfSize.x * cos - halfSize.y * sin, halfSize.x * sin + halfSize.y * cos);
                var halfY = new Vector2(halfSize.x * cos + halfSize.y * sin, halfSize.x * sin - halfSize.y * cos);
                var colliderData = new Vector2[4]
                {
                    tf.Position - halfY,
                    tf.Position - halfX,
                    tf.Position + halfY,
                    tf.Position + halfX,
                };
                ruleBook[kvp.Key].AddPrecomputedColliderData(normalX, normalY, colliderData);
            }
        }
    }
}
