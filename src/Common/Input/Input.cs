/*
 * Holds one entity's control input for a tick as an ECS component: aim, movement, buttons, grenade
 * cancel, shot target and two timestamps. Reset returns every field to its zero, off or stop
 * value. Copy makes a target TableSet's component match the source for one id. DifferForPack
 * compares every field exactly, while == allows a small tolerance on the three float fields and
 * compares the rest exactly.
 */
using System;

namespace Aftermath.Common.Input
{
    public sealed class Input : ECS.IComponent
    {
        public float AimAngle;
        public AimMagnitude AimMagnitude;
        public float AimMagnitudeCompressed;
        public Buttons Buttons;
        public bool GrenadeIsCanceled;
        public float MovementAngle;
        public MovementMagnitude MovementMagnitude;
        public uint ShotTargetId;
        public uint Time;
        public uint WorldTime;

        /// <summary>
        /// Tolerance used only by == for the float fields, e.g. AimAngle 1.000 and 1.005 differ by
        /// 0.005 and count as equal, while 1.00 and 1.02 do not.
        /// </summary>
        private const float EPSILON = 0.01f;

        public Input()
        {
        }

        /// <summary>
        /// Clears all ten fields, leaving no aim, no movement, no buttons and no shot target.
        /// </summary>
        public void Reset()
        {
            AimAngle = 0;
            AimMagnitude = AimMagnitude.Off;
            AimMagnitudeCompressed = 0;
            Buttons = 0;
            GrenadeIsCanceled = false;
            MovementAngle = 0;
            MovementMagnitude = MovementMagnitude.Stop;
            ShotTargetId = 0;
            Time = 0;
            WorldTime = 0;
        }

        /// <summary>
        /// Returns true at the first field that differs, with no tolerance, so even a tiny float
        /// change counts here although == would treat the two inputs as equal.
        /// </summary>
        public static bool DifferForPack(Input c1, Input c2)
        {
            if (c1.AimAngle != c2.AimAngle)
            {
                return true;
            }

            if (c1.AimMagnitude != c2.AimMagnitude)
            {
                return true;
            }

            if (c1.AimMagnitudeCompressed != c2.AimMagnitudeCompressed)
            {
                return true;
            }

            if (c1.Buttons != c2.Buttons)
            {
                return true;
            }

            if (c1.GrenadeIsCanceled != c2.GrenadeIsCanceled)
            {
                return true;
            }

            if (c1.MovementAngle != c2.MovementAngle)
            {
                return true;
            }

            if (c1.MovementMagnitude != c2.MovementMagnitude)
            {
                return true;
            }

            if (c1.ShotTargetId != c2.ShotTargetId)
            {
                return true;
            }

            if (c1.Time != c2.Time)
            {
                return true;
            }

            if (c1.WorldTime != c2.WorldTime)
            {
                return true;
            }

            return false;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            // Defers to the static == operator, so equality here also uses the EPSILON tolerance
            // on the float fields.
            return (obj is Input) && ((Input)obj == this);
        }

        /// <summary>
        /// A missing source component deletes the target's component, so the target always mirrors
        /// whether the source has an Input at all.
        /// </summary>
        public static void Copy(TableSet from, TableSet to, uint id)
        {
            var fromC = from[id].Input;
            if (fromC == null)
            {
                to[id].DelInput();
                return;
            }

            // An existing target component is reused and overwritten field by field; a new one is
            // added only when the target has none.
            var toC = to[id].Input;
            if (toC == null)
            {
                toC = to[id].AddInput();
            }

            toC.AimAngle = fromC.AimAngle;
            toC.AimMagnitude = fromC.AimMagnitude;
            toC.AimMagnitudeCompressed = fromC.AimMagnitudeCompressed;
            toC.Buttons = fromC.Buttons;
            toC.GrenadeIsCanceled = fromC.GrenadeIsCanceled;
            toC.MovementAngle = fromC.MovementAngle;
            toC.MovementMagnitude = fromC.MovementMagnitude;
            toC.ShotTargetId = fromC.ShotTargetId;
            toC.Time = fromC.Time;
            toC.WorldTime = fromC.WorldTime;
        }

        /// <summary>
        /// The casts to object make the null checks compare references, so they do not call this
        /// operator again. Two nulls are equal; one null and one instance are not.
        /// </summary>
        public static bool operator ==(Input a, Input b)
        {
            if (((object)a == null) && ((object)b == null))
            {
                return true;
            }

            if (((object)a == null) && ((object)b != null))
            {
                return false;
            }

            if (((object)a != null) && ((object)b == null))
            {
                return false;
            }

            if (System.Math.Abs(a.AimAngle - b.AimAngle) > EPSILON)
            {
                return false;
            }

            if (a.AimMagnitude != b.AimMagnitude)
            {
                return false;
            }

            if (System.Math.Abs(a.AimMagnitudeCompressed - b.AimMagnitudeCompressed) > EPSILON)
            {
                return false;
            }

            if (a.Buttons != b.Buttons)
            {
                return false;
            }

            if (a.GrenadeIsCanceled != b.GrenadeIsCanceled)
            {
                return false;
            }

            if (System.Math.Abs(a.MovementAngle - b.MovementAngle) > EPSILON)
            {
                return false;
            }

            if (a.MovementMagnitude != b.MovementMagnitude)
            {
                return false;
            }

            if (a.ShotTargetId != b.ShotTargetId)
            {
                return false;
            }

            if (a.Time != b.Time)
            {
                return false;
            }

            if (a.WorldTime != b.WorldTime)
            {
                return false;
            }

            return true;
        }

        public static bool operator !=(Input a, Input b)
        {
            // Defined as the negation of ==, so the two operators always agree, tolerance
            // included.
            return !(a == b);
        }
    }
}
