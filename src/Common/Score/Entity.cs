/*
 * Wraps an id and a TableSet into a handle that sends every component read, insert and delete to
 * the matching table in that set, keyed by the id. The handle holds no other state. Two handles
 * with the same Id and TableSet therefore reach the same rows, and neither caches a row.
 */
namespace Aftermath.Common.Score
{
    public sealed class Entity
    {
        /// <summary>
        /// This is the key into every table of TableSet. Set it, and TableSet, before any getter or
        /// Add/Del call, since each of them indexes by it.
        /// </summary>
        public uint Id;
        public TableSet TableSet;

        /// <summary>
        /// Each getter indexes its table again on every access, so it returns what the table holds
        /// at call time. A null TableSet throws NullReferenceException here.
        /// </summary>
        public BarrelUsage BarrelUsage { get { return TableSet.BarrelUsage[Id]; } }
        public Bot Bot { get { return TableSet.Bot[Id]; } }
        public GrenadeUsage GrenadeUsage { get { return TableSet.GrenadeUsage[Id]; } }
        public Healing Healing { get { return TableSet.Healing[Id]; } }
        public InvisibilityUsage InvisibilityUsage { get { return TableSet.InvisibilityUsage[Id]; } }
        public PowerUp PowerUp { get { return TableSet.PowerUp[Id]; } }
        public ShieldUsage ShieldUsage { get { return TableSet.ShieldUsage[Id]; } }
        public WeaponUsage WeaponUsage { get { return TableSet.WeaponUsage[Id]; } }

        /// <summary>
        /// Each Add returns whatever the table's Insert gives back for this Id. Each Del passes the
        /// same Id to that table's Delete.
        /// </summary>
        public BarrelUsage AddBarrelUsage() { return TableSet.BarrelUsage.Insert(Id); }
        public void DelBarrelUsage() { TableSet.BarrelUsage.Delete(Id); }
        public Bot AddBot() { return TableSet.Bot.Insert(Id); }
        public void DelBot() { TableSet.Bot.Delete(Id); }
        public GrenadeUsage AddGrenadeUsage() { return TableSet.GrenadeUsage.Insert(Id); }
        public void DelGrenadeUsage() { TableSet.GrenadeUsage.Delete(Id); }
        public Healing AddHealing() { return TableSet.Healing.Insert(Id); }
        public void DelHealing() { TableSet.Healing.Delete(Id); }
        public InvisibilityUsage AddInvisibilityUsage() { return TableSet.InvisibilityUsage.Insert(Id); }
        public void DelInvisibilityUsage() { TableSet.InvisibilityUsage.Delete(Id); }
        public PowerUp AddPowerUp() { return TableSet.PowerUp.Insert(Id); }
        public void DelPowerUp() { TableSet.PowerUp.Delete(Id); }
        public ShieldUsage AddShieldUsage() { return TableSet.ShieldUsage.Insert(Id); }
        public void DelShieldUsage() { TableSet.ShieldUsage.Delete(Id); }
        public WeaponUsage AddWeaponUsage() { return TableSet.WeaponUsage.Insert(Id); }
        public void DelWeaponUsage() { TableSet.WeaponUsage.Delete(Id); }
    }
}
