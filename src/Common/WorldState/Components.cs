/*
 * Defines the per-entity components of the world state and, for each one, the operations the
 * entity store relies on. Reset puts every field back to its default so an instance can be reused.
 * DifferForPack compares two instances field by field with exact equality and reports whether any
 * field it checks has changed. The == and != operators compare floats within 0.01 and entity
 * references by Id. Copy makes an entity's component in one TableSet match the same entity id's
 * component in another: it deletes, adds or overwrites as needed and redirects entity references
 * into the destination set. GetHashCode is the object identity hash and does not depend on the
 * fields.
 */
#pragma warning disable 618
#pragma warning disable 612
#region Usings
using Volatile;
using System;
using Aftermath.Common.ECS;
using Aftermath.Common.WorldState.FloatingMessages;
#endregion

namespace Aftermath.Common.WorldState
{
	/// <summary>
	/// A marker component with no data; only whether an entity has it matters, so Reset does
	/// nothing and every instance equals every other.
	/// </summary>
	public sealed class DestroyExplosiveBarrel : IComponent
	{
		public DestroyExplosiveBarrel()
		{
		}

		public void Reset()
		{
		}

		/// <summary>
		/// There are no fields to compare, so two instances never differ. Presence or absence on
		/// the entity is handled by Copy, not here.
		/// </summary>
		public static bool DifferForPack(DestroyExplosiveBarrel c1, DestroyExplosiveBarrel c2)
		{
			return false;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			// Goes through the overloaded ==, so any DestroyExplosiveBarrel passed in equals this
			// one.
			return obj is DestroyExplosiveBarrel && (DestroyExplosiveBarrel) obj == this;
		}

		/// <summary>
		/// A tag component with no fields. Copy adds or removes the tag so the destination matches
		/// the source, as the data components below do.
		/// </summary>
		public static void Copy(TableSet from, TableSet to, uint id)
		{
			// When both sets have the tag, or neither does, both branches are skipped and the
			// destination is left as it is.
			if (to[id].DestroyExplosiveBarrel == null && from[id].DestroyExplosiveBarrel != null)
			{
				to[id].AddDestroyExplosiveBarrel();
			}
			else if (to[id].DestroyExplosiveBarrel != null && from[id].DestroyExplosiveBarrel == null)
			{
				to[id].DelDestroyExplosiveBarrel();
			}

		}

		/// <summary>
		/// Both operands are cast to object so the null checks compare references and do not call
		/// this operator again, which would recurse without end.
		/// </summary>
		public static bool operator ==(DestroyExplosiveBarrel a, DestroyExplosiveBarrel b)
		{
			if (((object)a == null) && ((object)b == null))
			{
				return true;
			}

			// The both-null case has already returned, so this condition is true exactly when one
			// side is null and the other is not.
			if ((((object)a == null) && ((object)b != null)) || (((object)a != null) && ((object)b == null)))
			{
				return false;
			}

			// Without fields, any two non-null instances are equal.
			return true;
		}

		public static bool operator !=(DestroyExplosiveBarrel a, DestroyExplosiveBarrel b)
		{
			return !(a == b);
		}
	}

	public sealed class BoxCollider : IComponent
	{
		public float Height;
		public float RaycastRadius;
		public Vector2 Size;

		public BoxCollider()
		{
		}

		public void Reset()
		{
			Height = 0;
			RaycastRadius = 0;
			Size = new Vector2();
		}

		/// <summary>
		/// Both arguments must be non-null because fields are read directly. The comparison is
		/// exact, unlike the 0.01 tolerance in ==. For example, Height 1.000 against 1.005 counts
		/// as a difference here, but == still treats the two as equal.
		/// </summary>
		public static bool DifferForPack(BoxCollider c1, BoxCollider c2)
		{
			if (c1.Height != c2.Height)
			{
				return true;
			}

			if (c1.RaycastRadius != c2.RaycastRadius)
			{
				return true;
			}

			// Size is compared one axis at a time, and a change on either axis is enough.
			if (c1.Size.x != c2.Size.x || c1.Size.y != c2.Size.y)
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
			return obj is BoxCollider && (BoxCollider) obj == this;
		}

		/// <summary>
		/// Reads and writes the entity's DynamicBoxCollider slot in both sets. If the source has
		/// none, the destination's is deleted and the method returns, so an earlier value cannot
		/// remain in the destination.
		/// </summary>
		public static void Copy(TableSet from, TableSet to, uint id)
		{
			var source = from[id].DynamicBoxCollider;

			if (source == null)
			{
				to[id].DelDynamicBoxCollider();
				return;
			}

			var target = to[id].DynamicBoxCollider;

			if (target == null)
			{
				// The added component is filled in by the assignments below. All three fields are
				// set, so nothing from the new instance's initial state is left.
				target = to[id].AddDynamicBoxCollider();
			}

			target.Height = source.Height;
			target.RaycastRadius = source.RaycastRadius;
			target.Size = source.Size;
		}

		public static bool operator ==(BoxCollider a, BoxCollider b)
		{
			if (((object)a == null) && ((object)b == null))
			{
				return true;
			}

			if ((((object)a == null) && ((object)b != null)) || (((object)a != null) && ((object)b == null)))
			{
				return false;
			}

			// A difference counts only when it is larger than 0.01. Heights 2.00 and 2.009 compare
			// equal, while 2.00 and 2.02 do not.
			if (Math.Abs(a.Height - b.Height) > 0.01f)
			{
				return false;
			}

			if (Math.Abs(a.RaycastRadius - b.RaycastRadius) > 0.01f)
			{
				return false;
			}

			// Either axis of Size differing by more than 0.01 makes the colliders unequal.
			if (Math.Abs(a.Size.x - b.Size.x) > 0.01f || Math.Abs(a.Size.y - b.Size.y) > 0.01f)
			{
				return false;
			}

			return true;
		}

		public static bool operator !=(BoxCollider a, BoxCollider b)
		{
			return !(a == b);
		}
	}

	public sealed class CircleCollider : IComponent
	{
		public float Height;
		public float Radius;

		public CircleCollider()
		{
		}

		public void Reset()
		{
			Height = 0;
			Radius = 0;
		}

		/// <summary>
		/// Exact comparison of Height and then Radius. The first field that differs returns true.
		/// </summary>
		public static bool DifferForPack(CircleCollider c1, CircleCollider c2)
		{
			if (c1.Height != c2.Height)
			{
				return true;
			}

			if (c1.Radius != c2.Radius)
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
			return obj is CircleCollider && (CircleCollider) obj == this;
		}

		public static void Copy(TableSet from, TableSet to, uint id)
		{
			// Mirrors BoxCollider.Copy but uses the DynamicCircleCollider slot: the component is
			// deleted when the source has none, otherwise it is created if needed and then
			// overwritten.
			var source = from[id].DynamicCircleCollider;

			if (source == null)
			{
				to[id].DelDynamicCircleCollider();
				return;
			}

			var target = to[id].DynamicCircleCollider;

			if (target == null)
			{
				target = to[id].AddDynamicCircleCollider();
			}

			target.Height = source.Height;
			target.Radius = source.Radius;
		}

		public static bool operator ==(CircleCollider a, CircleCollider b)
		{
			if (((object)a == null) && ((object)b == null))
			{
				return true;
			}

			if ((((object)a == null) && ((object)b != null)) || (((object)a != null) && ((object)b == null)))
			{
				return false;
			}

			// Same 0.01 tolerance as the other float fields. A Radius of 0.5 against 0.505 still
			// compares equal.
			if (Math.Abs(a.Height - b.Height) > 0.01f)
			{
				return false;
			}

			if (Math.Abs(a.Radius - b.Radius) > 0.01f)
			{
				return false;
			}

			return true;
		}

		public static bool operator !=(CircleCollider a, CircleCollider b)
		{
			return !(a == b);
		}
	}

	/// <summary>
	/// Another data-free marker component, handled exactly like DestroyExplosiveBarrel.
	/// </summary>
	public sealed class ExplosiveBarrel : IComponent
	{
		public ExplosiveBarrel()
		{
		}

		public void Reset()
		{
		}

		public static bool DifferForPack(ExplosiveBarrel c1, ExplosiveBarrel c2)
		{
			return false;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			return obj is ExplosiveBarrel && (ExplosiveBarrel) obj == this;
		}

		/// <summary>
		/// Same as DestroyExplosiveBarrel.Copy: the barrel tag is added or removed to match the
		/// source.
		/// </summary>
		public static void Copy(TableSet from, TableSet to, uint id)
		{
			// When the tag is present in both sets or absent in both, nothing is changed.
			if (to[id].ExplosiveBarrel == null && from[id].ExplosiveBarrel != null)
			{
				to[id].AddExplosiveBarrel();
			}
			else if (to[id].ExplosiveBarrel != null && from[id].ExplosiveBarrel == null)
			{
				to[id].DelExplosiveBarrel();
			}

		}

		public static bool operator ==(ExplosiveBarrel a, ExplosiveBarrel b)
		{
			if (((object)a == null) && ((object)b == null))
			{
				return true;
			}

			if ((((object)a == null) && ((object)b != null)) || (((object)a != null) && ((object)b == null)))
			{
				return false;
			}

			return true;
		}

		public static bool operator !=(ExplosiveBarrel a, ExplosiveBarrel b)
		{
			return !(a == b);
		}
	}

	public sealed class ExtinguishBurning : IComponent
	{
		public bool DeleteOnThisTick;
		public uint TargetId;

		public ExtinguishBurning()
		{
		}

		public void Reset()
		{
			DeleteOnThisTick = false;
			TargetId = 0;
		}

		/// <summary>
		/// Only TargetId is compared. A change to DeleteOnThisTick alone is not reported as a
		/// difference.
		/// </summary>
		public static bool DifferForPack(ExtinguishBurning c1, ExtinguishBurning c2)
		{
			if (c1.TargetId != c2.TargetId)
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
			return obj is ExtinguishBurning && (ExtinguishBurning) obj == this;
		}

		public static void Copy(TableSet from, TableSet to, uint id)
		{
			var source = from[id].ExtinguishBurning;

			if (source == null)
			{
				to[id].DelExtinguishBurning();
				return;
			}

			var target = to[id].ExtinguishBurning;

			if (target == null)
			{
				target = to[id].AddExtinguishBurning();
			}

			// Copy carries both fields, including DeleteOnThisTick, which neither DifferForPack
			// nor == looks at.
			target.DeleteOnThisTick = source.DeleteOnThisTick;
			target.TargetId = source.TargetId;
		}

		public static bool operator ==(ExtinguishBurning a, ExtinguishBurning b)
		{
			if (((object)a == null) && ((object)b == null))
			{
				return true;
			}

			if ((((object)a == null) && ((object)b != null)) || (((object)a != null) && ((object)b == null)))
			{
				return false;
			}

			// Equality also considers TargetId alone, compared exactly because it is an integer
			// id.
			if (a.TargetId != b.TargetId)
			{
				return false;
			}

			return true;
		}

		public static bool operator !=(ExtinguishBurning a, ExtinguishBurning b)
		{
			return !(a == b);
		}
	}

	public sealed class FloatingMessage : IComponent
	{
		public Entity Owner;
		public int Time;
		public GameplayEventType Type;

		public FloatingMessage()
		{
		}

		public void Reset()
		{
			Owner = null;
			Time = 0;
			Type = GameplayEventType.Kill;
		}

		/// <summary>
		/// Owners are compared first by whether they are null and then by Id, so two different
		/// Entity objects with the same Id count as the same owner. Type is checked next; Time is
		/// never compared.
		/// </summary>
		public static bool DifferForPack(FloatingMessage c1, FloatingMessage c2)
		{
			var isnull1 = c1.Owner == null;
			var isnull2 = c2.Owner == null;

			if (isnull1 != isnull2)
			{
				return true;
			}

			// The null-ness of the two owners is already known to match, so checking only c1's
			// owner is enough before reading both Ids.
			if (!isnull1 && c1.Owner.Id != c2.Owner.Id)
			{
				return true;
			}

			if (c1.Type != c2.Type)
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
			return obj is FloatingMessage && (FloatingMessage) obj == this;
		}

		public static void Copy(TableSet from, TableSet to, uint id)
		{
			var source = from[id].FloatingMessage;

			if (source == null)
			{
				to[id].DelFloatingMessage();
				return;
			}

			var target = to[id].FloatingMessage;

			if (target == null)
			{
				target = to[id].AddFloatingMessage();
			}

			// The owner is looked up by Id in the destination set. For example, an owner with Id
			// 42 in the source becomes to[42], so the copied message refers to that set's entity
			// and not the source's.
			target.Owner = source.Owner == null ? null : to[source.Owner.Id];
			target.Time = source.Time;
			target.Type = source.Type;
		}

		public static bool operator ==(FloatingMessage a, FloatingMessage b)
		{
			if (((object)a == null) && ((object)b == null))
			{
				return true;
			}

			if ((((object)a == null) && ((object)b != null)) || (((object)a != null) && ((object)b == null)))
			{
				return false;
			}

			// The three owner checks together make a null and a non-null owner unequal, and two
			// non-null owners equal only when their Ids match.
			if ((a.Owner == null) && (b.Owner != null))
			{
				return false;
			}

			if ((a.Owner != null) && (b.Owner == null))
			{
				return false;
			}

			if (a.Owner != null && b.Owner != null && a.Owner.Id != b.Owner.Id)
			{
				return false;
			}

			if (a.Type != b.Type)
			{
				return false;
			}

			return true;
		}

		public static bool operator !=(FloatingMessage a, FloatingMessage b)
		{
			return !(a == b);
		}
	}

	/// <summary>
	/// Fields are Initiator, an entity reference, and Type. Reset sets Type to
	/// GameplayEventType.Kill.
	/// </summary>
	public sealed class GameplayEvent : IComponent
	{
		public Entity Initiator;
		public GameplayEventType Type;

		public GameplayEvent()
		{
		}

		public void Reset()
		{
			Initiator = null;
			Type = GameplayEventType.Kill;
		}

		/// <summary>
		/// Always false, so no change to this component is reported as a difference.
		/// </summary>
		public static bool DifferForPack(GameplayEvent c1, GameplayEvent c2)
		{
			return false;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			return obj is GameplayEvent && (GameplayEvent) obj == this;
		}

		public static void Copy(TableSet from, TableSet to, uint id)
		{
			var source = from[id].GameplayEvent;

			if (source == null)
			{
				to[id].DelGameplayEvent();
				return;
			}

			var target = to[id].GameplayEvent;

			if (target == null)
			{
				target = to[id].AddGameplayEvent();
			}

			// The initiator is remapped by Id into the destination set, the same way
			// FloatingMessage remaps its owner.
			target.Initiator = source.Initiator == null ? null : to[source.Initiator.Id];
			target.Type = source.Type;
		}

		public static bool operator ==(GameplayEvent a, GameplayEvent b)
		{
			if (((object)a == null) && ((object)b == null))
			{
				return true;
			}

			if ((((object)a == null) && ((object)b != null)) || (((object)a != null) && ((object)b == null)))
			{
				return false;
			}

			// Neither Initiator nor Type is compared, so any two non-null GameplayEvent instances
			// are equal.
			return true;
		}

		public static bool operator !=(GameplayEvent a, GameplayEvent b)
		{
			return !(a == b);
		}
	}

	public sealed class Ghost : IComponent
	{
		public int InvisibilityEndTime;
		public bool IsInHidingZone;

		public Ghost()
		{
		}

		public void Reset()
		{
			InvisibilityEndTime = 0;
			IsInHidingZone = false;
		}

		/// <summary>
		/// Both fields are compared exactly. A change in either the end time or the hiding-zone
		/// flag counts as a difference.
		/// </summary>
		public static bool DifferForPack(Ghost c1, Ghost c2)
		{
			if (c1.InvisibilityEndTime != c2.InvisibilityEndTime)
			{
				return true;
			}

			if (c1.IsInHidingZone != c2.IsInHidingZone)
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
			return obj is Ghost && (Ghost) obj == this;
		}

		public static void Copy(TableSet from, TableSet to, uint id)
		{
			var source = from[id].Ghost;

			if (source == null)
			{
				to[id].DelGhost();
				return;
			}

			var target = to[id].Ghost;

			if (target == null)
			{
				target = to[id].AddGhost();
			}

			target.InvisibilityEndTime = source.InvisibilityEndTime;
			target.IsInHidingZone = source.IsInHidingZone;
		}

		public static bool operator ==(Ghost a, Ghost b)
		{
			if (((object)a == null) && ((object)b == null))
			{
				return true;
			}

			if ((((object)a == null) && ((object)b != null)) || (((object)a != null) && ((object)b == null)))
			{
				return false;
			}

			// The int and bool fields are compared exactly, with no tolerance.
			if (a.InvisibilityEndTime != b.InvisibilityEndTime)
			{
				return false;
			}

			if (a.IsInHidingZone != b.IsInHidingZone)
			{
				return false;
			}

			return true;
		}

		public static bool operator !=(Ghost a, Ghost b)
		{
			return !(a == b);
		}
	}

	public sealed class GhostAbilityLock : IComponent
	{
		/// <summary>
		/// Reset sets EndTime back to 0, and DifferForPack and == compare it exactly.
		/// </summary>
		public int EndTime;

		public GhostAbilityLock()
		{
		}

		public void Reset()
		{
			EndTime = 0;
		}

		public static bool DifferForPack(GhostAbilityLock c1, GhostAbilityLock c2)
		{
			if (c1.EndTime != c2.EndTime)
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
			return obj is GhostAbilityLock && (GhostAbilityLock) obj == this;
		}

		public static void Copy(TableSet from, TableSet to, uint id)
		{
			var source = from[id].GhostAbilityLock;

			if (source == null)
			{
				to[id].DelGhostAbilityLock();
				return;
			}

			var target = to[id].GhostAbilityLock;

			if (target == null)
			{
				target = to[id].AddGhostAbilityLock();
			}

			target.EndTime = source.EndTime;
		}

		public static bool operator ==(GhostAbilityLock a, GhostAbilityLock b)
		{
			if (((object)a == null) && ((object)b == null))
			{
				return true;
			}

			if ((((object)a == null) && ((object)b != null)) || (((object)a != null) && ((object)b == null)))
			{
				return false;
			}

			if (a.EndTime != b.EndTime)
			{
				return false;
			}

			return true;
		}

		public static bool operator !=(GhostAbilityLock a, GhostAbilityLock b)
		{
			return !(a == b);
		}
	}

	public sealed class Grenade : IComponent
	{
		public Entity Owner;

		public Grenade()
		{
		}

		public void Reset()
		{
			Owner = null;
		}

		/// <summary>
		/// Only the owner is compared, first by null-ness and then by Id, the same way
		/// FloatingMessage compares its owner.
		/// </summary>
		public static bool DifferForPack(Grenade c1, Grenade c2)
		{
			var isnull1 = c1.Owner == null;
			var isnull2 = c2.Owner == null;

			if (isnull1 != isnull2)
			{
				return true;
			}

			if (!isnull1 && c1.Owner.Id != c2.Owner.Id)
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
			return obj is Grenade && (Grenade) obj == this;
		}

		public static void Copy(TableSet from, TableSet to, uint id)
		{
			var source = from[id].Grenade;

			if (source == null)
			{
				to[id].DelGrenade();
				return;
			}

			var target = to[id].Grenade;

			if (target == null)
			{
				target = to[id].AddGrenade();
			}

			// The owner is remapped into the destination set by Id, so a grenade copied into
			// another set refers to that set's entity.
			target.Owner = source.Owner == null ? null : to[source.Owner.Id];
		}

		public static bool operator ==(Grenade a, Grenade b)
		{
			if (((object)a == null) && ((object)b == null))
			{
				return true;
			}

			if ((((object)a == null) && ((object)b != null)) || (((object)a != null) && ((object)b == null)))
			{
				return false;
			}

			if ((a.Owner == null) && (b.Owner != null))
			{
				return false;
			}

			if ((a.Owner != null) && (b.Owner == null))
			{
				return false;
			}

			if (a.Owner != null && b.Owner != null && a.Owner.Id != b.Owner.Id)
			{
				return false;
			}

			return true;
		}

		public static bool operator !=(Grenade a, Grenade b)
		{
			return !(a == b);
		}
	}

	public sealed class GrenadeCollision : IComponent
	{
		public Vector2 Position;

		public GrenadeCollision()
		{
		}

		public void Reset()
		{
			Position = new Vector2();
		}

		public static bool DifferForPack(GrenadeCollision c1, GrenadeCollision c2)
		{
			// Position is compared exactly on both axes, while == allows 0.01 on each.
			if (c1.Position.x != c2.Position.x || c1.Position.y != c2.Position.y)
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
			return obj is GrenadeCollision && (GrenadeCollision) obj == this;
		}

		public static void Copy(TableSet from, TableSet to, uint id)
		{
			var source = from[id].GrenadeCollision;

			if (source == null)
			{
				to[id].DelGrenadeCollision();
				return;
			}

			var target = to[id].GrenadeCollision;

			if (target == null)
			{
				target = to[id].AddGrenadeCollision();
			}

			target.Position = source.Position;
		}

		public static bool operator ==(GrenadeCollision a, GrenadeCollision b)
		{
			if (((object)a == null) && ((object)b == null))
			{
				return true;
			}

			if ((((object)a == null) && ((object)b != null)) || (((object)a != null) && ((object)b == null)))
			{
				return false;
			}

			// Unequal if either axis differs by more than 0.01. For example, (1, 1) against
			// (1.005, 1) is equal, while (1, 1) against (1.02, 1) is not.
			if (Math.Abs(a.Position.x - b.Position.x) > 0.01f || Math.Abs(a.Position.y - b.Position.y) > 0.01f)
			{
				return false;
			}

			return true;
		}

		public static bool operator !=(GrenadeCollision a, GrenadeCollision b)
		{
			return !(a == b);
		}
	}

	public sealed class GrenadeCooldown : IComponent
	{
		/// <summary>
		/// An integer end time that is reset to 0 and compared exactly in both DifferForPack and
		/// ==.
		/// </summary>
		public int EndTime;

		public GrenadeCooldown()
		{
		}

		public void Reset()
		{
			EndTime = 0;
		}

		public static bool DifferForPack(GrenadeCooldown c1, GrenadeCooldown c2)
		{
			if (c1.EndTime != c2.EndTime)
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
			return obj is GrenadeCooldown && (GrenadeCooldown) obj == this;
		}

		public static void Copy(TableSet from, TableSet to, uint id)
		{
			var source = from[id].GrenadeCooldown;

			if (source == null)
			{
				to[id].DelGrenadeCooldown();
				return;
			}

			var target = to[id].GrenadeCooldown;

			if (target == null)
			{
				target = to[id].AddGrenadeCooldown();
			}

			target.EndTime = source.EndTime;
		}

		public static bool operator ==(GrenadeCooldown a, GrenadeCooldown b)
		{
			if (((object)a == null) && ((object)b == null))
			{
				return true;
			}

			if ((((object)a == null) && ((object)b != null)) || (((object)a != null) && ((object)b == null)))
			{
				return false;
			}

			if (a.EndTime != b.EndTime)
			{
				return false;
			}

			return true;
		}

		public static bool operator !=(GrenadeCooldown a, GrenadeCooldown b)
		{
			return !(a == b);
		}
	}

	public sealed class GrenadeExplosing : IComponent
	{
		public Entity Owner;
		public Vector2 Position;

		public GrenadeExplosing()
		{
		}

		public void Reset()
		{
			Owner = null;
			Position = new Vector2();
		}

		/// <summary>
		/// Checks the owner by null-ness and Id, then each axis of Position exactly. The first
		/// mismatch returns true.
		/// </summary>
		public static bool DifferForPack(GrenadeExplosing c1, GrenadeExplosing c2)
		{
			var isnull1 = c1.Owner == null;
			var isnull2 = c2.Owner == null;

			if (isnull1 != isnull2)
			{
				return true;
			}

			if (!isnull1 && c1.Owner.Id != c2.Owner.Id)
			{
				return true;
			}

			if (c1.Position.x != c2.Position.x || c1.Position.y != c2.Position.y)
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
			return obj is GrenadeExplosing && (GrenadeExplosing) obj == this;
		}

		public static void Copy(TableSet from, TableSet to, uint id)
		{
			var source = from[id].GrenadeExplosing;

			if (source == null)
			{
				to[id].DelGrenadeExplosing();
				return;
			}

			var target = to[id].GrenadeExplosing;

			if (target == null)
			{
				target = to[id].AddGrenadeExplosing();
			}

			// The owner is remapped by Id into the destination set, and Position is assigned
			// directly from the source.
			target.Owner = source.Owner == null ? null : to[source.Owner.Id];
			target.Position = source.Position;
		}

		public static bool operator ==(GrenadeExplosing a, GrenadeExplosing b)
		{
			if (((object)a == null) && ((object)b == null))
			{
				return true;
			}

			if ((((object)a == null) && ((object)b != null)) || (((object)a != null) && ((object)b == null)))
			{
				return false;
			}

			if ((a.Owner == null) && (b.Owner != null))
			{
				return false;
			}

			if ((a.Owner != null) && (b.Owner == null))
			{
				return false;
			}

			if (a.Owner != null && b.Owner != null && a.Owner.Id != b.Owner.Id)
			{
				return false;
			}

			// The owner must match by Id before Position is checked, and Position uses the same
			// 0.01 tolerance on each axis.
			if (Math.Abs(a.Position.x - b.Position.x) > 0.01f || Math.Abs(a.Position.y - b.Position.y) > 0.01f)
			{
				return false;
			}

			return true;
		}

		public static bool operator !=(GrenadeExplosing a, GrenadeExplosing b)
		{
			return !(a == b);
		}
	}

	public sealed class GrenadeExplosingTimer : IComponent
	{
		/// <summary>
		/// A single integer start time that is reset to 0 and compared exactly.
		/// </summary>
		public int StartTime;

		public GrenadeExplosingTimer()
		{
		}

		public void Reset()
		{
			StartTime = 0;
		}

		public static bool DifferForPack(GrenadeExplosingTimer c1, GrenadeExplosingTimer c2)
		{
			if (c1.StartTime != c2.StartTime)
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
			return obj is GrenadeExplosingTimer && (GrenadeExplosingTimer) obj == this;
		}

		public static void Copy(TableSet from, TableSet to, uint id)
		{
			var source = from[id].GrenadeExplosingTimer;

			if (source == null)
			{
				to[id].DelGrenadeExplosingTimer();
				return;
			}

			var target = to[id].GrenadeExplosingTimer;

			if (target == null)
			{
				target = to[id].AddGrenadeExplosingTimer();
			}

			target.StartTime = source.StartTime;
		}

		public static bool operator ==(GrenadeExplosingTimer a, GrenadeExplosingTimer b)
		{
			if (((object)a == null) && ((object)b == null))
			{
				return true;
			}

			if ((((object)a == null) && ((object)b != null)) || (((object)a != null) && ((object)b == null)))
			{
				return false;
			}

			if (a.StartTime != b.StartTime)
			{
				return false;
			}

			return true;
		}

		public static bool operator !=(GrenadeExplosingTimer a, GrenadeExplosingTimer b)
		{
			return !(a == b);
		}
	}

	public sealed class GrenadeInHand : IComponent
	{
		public float AimMagnitudeCompressed;
		public float Angle;
		public bool GrenadeInCanceArea;

		public GrenadeInHand()
		{
		}

		public void Reset()
		{
			AimMagnitudeCompressed = 0;
			Angle = 0;
			GrenadeInCanceArea = false;
		}

		/// <summary>
		/// Always false, so changes to AimMagnitudeCompressed, Angle or GrenadeInCanceArea are
		/// never reported as differences.
		/// </summary>
		public static bool DifferForPack(GrenadeInHand c1, GrenadeInHand c2)
		{
			return false;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			return obj is GrenadeInHand && (GrenadeInHand) obj == this;
		}

		public static void Copy(TableSet from, TableSet to, uint id)
		{
			var source = from[id].GrenadeInHand;

			if (source == null)
			{
				to[id].DelGrenadeInHand();
				return;
			}

			var target = to[id].GrenadeInHand;

			if (target == null)
			{
				target = to[id].AddGrenadeInHand();
			}

			// All three fields are copied even though neither DifferForPack nor == compares any of
			// them.
			target.AimMagnitudeCompressed = source.AimMagnitudeCompressed;
			target.Angle = source.Angle;
			target.GrenadeInCanceArea = source.GrenadeInCanceArea;
		}

		public static bool operator ==(GrenadeInHand a, GrenadeInHand b)
		{
			if (((object)a == null) && ((object)b == null))
			{
				return true;
			}

			if ((((object)a == null) && ((object)b != null)) || (((object)a != null) && ((object)b == null)))
			{
				return false;
			}

			// No field is compared, so two non-null GrenadeInHand instances always compare equal.
			return true;
		}

		public static bool operator !=(GrenadeInHand a, GrenadeInHand b)
		{
			return !(a == b);
		}
	}

	public sealed class GrenadeMovement : IComponent
	{
		public float Height;
		public Vector2 Velocity;
		public float VerticalVelocity;

		public GrenadeMovement()
		{
		}

		public void Reset()
		{
			Height = 0;
			Velocity = new Vector2();
			VerticalVelocity = 0;
		}

		/// <summary>
		/// Only Height is checked, and exactly. Changes to Velocity or VerticalVelocity alone do
		/// not count as a difference.
		/// </summary>
		public static bool DifferForPack(GrenadeMovement c1, GrenadeMovement c2)
		{
			if (c1.Height != c2.Height)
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
			return obj is GrenadeMovement && (GrenadeMovement) obj == this;
		}

		public static void Copy(TableSet from, TableSet to, uint id)
		{
			var source = from[id].GrenadeMovement;

			if (source == null)
			{
				to[id].DelGrenadeMovement();
				return;
			}

			var target = to[id].GrenadeMovement;

			if (target == null)
			{
				target = to[id].AddGrenadeMovement();
			}

			target.Height = source.Height;
			target.Velocity = source.Velocity;
			// Velocity and VerticalVelocity are still copied, so the destination matches the
			// source in all three fields.
			target.VerticalVelocity = source.VerticalVelocity;
		}

		public static bool operator ==(GrenadeMovement a, GrenadeMovement b)
		{
			if (((object)a == null) && ((object)b == null))
			{
				return true;
			}

			if ((((object)a == null) && ((object)b != null)) || (((object)a != null) && ((object)b == null)))
			{
				return false;
			}

			// Equality also looks only at Height, within 0.01. Two grenades at the same height but
			// moving in different directions compare equal.
			if (Math.Abs(a.Height - b.Height) > 0.01f)
			{
				return false;
			}

			return true;
		}

		public static bool operator !=(GrenadeMovement a, GrenadeMovement b)
		{
			return !(a == b);
		}
	}

}
#pragma warning restore 612
#pragma warning restore 618
