/*
 * Stores a single target angle as an entity component and provides reset, change detection, copy
 * between TableSets and tolerant equality. DifferForPack and == use different rules for the angle,
 * so a small change can count as a difference for one and not for the other.
 */
using Aftermath.Common.ECS;
using System;
using Volatile;

namespace Aftermath.Common.WorldState
{
    public sealed class CharacterRotation : IComponent
    {
        public float ToAngle; // angle

        #region Pool

        ///<remarks> Для использования в ReactiveSystem </remarks>
        public void Reset()
        {
            ToAngle = 0;
        }

        /// <summary>
        /// Uses exact float comparison, so 1.000 against 1.005 reports a difference here.
        /// </summary>
        public static bool DifferForPack(CharacterRotation c1, CharacterRotation c2)
        {
            if (c1.ToAngle != c2.ToAngle)
                return true;
            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return obj is CharacterRotation && ((CharacterRotation) obj) == this;
        }

        public static void Copy(TableSet from, TableSet to, uint id)
        {
            // When the source entity lacks the component, the target's is deleted. Otherwise the
            // target's existing instance is reused, or one is added, before the angle is assigned.
            var cFrom = from[id].CharacterRotation;
            if (cFrom == null)
            {
                to[id].DelCharacterRotation();
                return;
            }

            var cTo = to[id].CharacterRotation;
            if (cTo == null)
                cTo = to[id].AddCharacterRotation();

            cTo.ToAngle = cFrom.ToAngle;
        }

        public static bool operator ==(CharacterRotation a, CharacterRotation b)
        {
            if ((object) a == null && (object) b == null)
                return true;
            if ((object) a == null && (object) b != null)
                return false;
            if ((object) a != null && (object) b == null)
                return false;
            // Angles within 0.01 count as equal. For 1.000 against 1.005 the gap is 0.005, which
            // is not above 0.01, so == returns true while DifferForPack returns true for the same
            // pair.
            if (Math.Abs(a.ToAngle - b.ToAngle) > 0.01f)
                return false;
            return true;
        }

        public static bool operator !=(CharacterRotation a, CharacterRotation b)
        {
            return !(a == b);
        }

        #endregion
    }
}
