/*
 * Supplies the object pools that TableSet's tables draw from. Each of eight component types gets a
 * pool of components and one pool for each of the three enumerator kinds Table<T> offers:
 * key-value, id and component. TableSet's constructor hands each group of four to one Table<T>, so
 * every TableSet built from the same Pools instance draws from these same pool objects.
 */
using Aftermath.Common.ECS;
using Aftermath.Common.Packer;
using Aftermath.Common.Extensions;

namespace Aftermath.Common.Score
{
	public partial class TableSet
	{
		public sealed partial class Pools
		{

			/// <summary>
			/// The four fields for a type stay together in this order (component, key-value
			/// enumerator, id enumerator, component enumerator) because TableSet's constructor
			/// passes them to Table&lt;T&gt; by position. Adding a component type means four fields
			/// here, plus a table field, a constructor line and the copy and interpolate steps in
			/// TableSet.
			/// </summary>
			public Pool<BarrelUsage> BarrelUsage = new Pool<BarrelUsage>(0);
			public Pool<Table<BarrelUsage>.EnumeratorKeyVal> BarrelUsageKeyValEnumerator = new Pool<Table<BarrelUsage>.EnumeratorKeyVal>(0);
			public Pool<Table<BarrelUsage>.EnumeratorId> BarrelUsageIdEnumerator = new Pool<Table<BarrelUsage>.EnumeratorId>(0);
			public Pool<Table<BarrelUsage>.EnumeratorComponent> BarrelUsageComponentEnumerator = new Pool<Table<BarrelUsage>.EnumeratorComponent>(0);
			/// <summary>
			/// Bot follows the same four-field pattern, and so does every type below it.
			/// </summary>
			public Pool<Bot> Bot = new Pool<Bot>(0);
			public Pool<Table<Bot>.EnumeratorKeyVal> BotKeyValEnumerator = new Pool<Table<Bot>.EnumeratorKeyVal>(0);
			public Pool<Table<Bot>.EnumeratorId> BotIdEnumerator = new Pool<Table<Bot>.EnumeratorId>(0);
			public Pool<Table<Bot>.EnumeratorComponent> BotComponentEnumerator = new Pool<Table<Bot>.EnumeratorComponent>(0);
			public Pool<GrenadeUsage> GrenadeUsage = new Pool<GrenadeUsage>(0);
			public Pool<Table<GrenadeUsage>.EnumeratorKeyVal> GrenadeUsageKeyValEnumerator = new Pool<Table<GrenadeUsage>.EnumeratorKeyVal>(0);
			public Pool<Table<GrenadeUsage>.EnumeratorId> GrenadeUsageIdEnumerator = new Pool<Table<GrenadeUsage>.EnumeratorId>(0);
			public Pool<Table<GrenadeUsage>.EnumeratorComponent> GrenadeUsageComponentEnumerator = new Pool<Table<GrenadeUsage>.EnumeratorComponent>(0);
			public Pool<Healing> Healing = new Pool<Healing>(0);
			public Pool<Table<Healing>.EnumeratorKeyVal> HealingKeyValEnumerator = new Pool<Table<Healing>.EnumeratorKeyVal>(0);
			public Pool<Table<Healing>.EnumeratorId> HealingIdEnumerator = new Pool<Table<Healing>.EnumeratorId>(0);
			public Pool<Table<Healing>.EnumeratorComponent> HealingComponentEnumerator = new Pool<Table<Healing>.EnumeratorComponent>(0);
			public Pool<InvisibilityUsage> InvisibilityUsage = new Pool<InvisibilityUsage>(0);
			public Pool<Table<InvisibilityUsage>.EnumeratorKeyVal> InvisibilityUsageKeyValEnumerator = new Pool<Table<InvisibilityUsage>.EnumeratorKeyVal>(0);
			public Pool<Table<InvisibilityUsage>.EnumeratorId> InvisibilityUsageIdEnumerator = new Pool<Table<InvisibilityUsage>.EnumeratorId>(0);
			public Pool<Table<InvisibilityUsage>.EnumeratorComponent> InvisibilityUsageComponentEnumerator = new Pool<Table<InvisibilityUsage>.EnumeratorComponent>(0);
			public Pool<PowerUp> PowerUp = new Pool<PowerUp>(0);
			public Pool<Table<PowerUp>.EnumeratorKeyVal> PowerUpKeyValEnumerator = new Pool<Table<PowerUp>.EnumeratorKeyVal>(0);
			public Pool<Table<PowerUp>.EnumeratorId> PowerUpIdEnumerator = new Pool<Table<PowerUp>.EnumeratorId>(0);
			public Pool<Table<PowerUp>.EnumeratorComponent> PowerUpComponentEnumerator = new Pool<Table<PowerUp>.EnumeratorComponent>(0);
			public Pool<ShieldUsage> ShieldUsage = new Pool<ShieldUsage>(0);
			public Pool<Table<ShieldUsage>.EnumeratorKeyVal> ShieldUsageKeyValEnumerator = new Pool<Table<ShieldUsage>.EnumeratorKeyVal>(0);
			public Pool<Table<ShieldUsage>.EnumeratorId> ShieldUsageIdEnumerator = new Pool<Table<ShieldUsage>.EnumeratorId>(0);
			public Pool<Table<ShieldUsage>.EnumeratorComponent> ShieldUsageComponentEnumerator = new Pool<Table<ShieldUsage>.EnumeratorComponent>(0);
			/// <summary>
			/// WeaponUsage is the last of the eight groups, matching the last table built in
			/// TableSet's constructor.
			/// </summary>
			public Pool<WeaponUsage> WeaponUsage = new Pool<WeaponUsage>(0);
			public Pool<Table<WeaponUsage>.EnumeratorKeyVal> WeaponUsageKeyValEnumerator = new Pool<Table<WeaponUsage>.EnumeratorKeyVal>(0);
			public Pool<Table<WeaponUsage>.EnumeratorId> WeaponUsageIdEnumerator = new Pool<Table<WeaponUsage>.EnumeratorId>(0);
			public Pool<Table<WeaponUsage>.EnumeratorComponent> WeaponUsageComponentEnumerator = new Pool<Table<WeaponUsage>.EnumeratorComponent>(0);
		}
	}
}
