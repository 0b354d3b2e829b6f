/*
 * Holds flags, counters, ids and lists used to track hint triggers, as public mutable fields with
 * no behavior of their own. The list fields start null and stay null until some caller assigns
 * them.
 */
using System.Collections.Generic;
using Aftermath.Common.RuleBook;

namespace Aftermath.Client.GamePlay.Models.Hints
{
    public class HelperHintsModel
    {
        public bool WasThrowingGrenade;
        public int FinishThrowingGrenade;
        public List<uint> AllyIds;
        public List<uint> EnemyIds;
        public List<uint> WeaponIds;
        public bool WasMovement;
        public uint WasNearAlly;
        public uint WasNearEnemy;
        public uint WasNearAmmo;
        public ObjectOfInterest WasNearTypeAmmo;
        public uint WasNearBarrel;
        public uint StayedInVent;
        public uint DestroyedBarrleThisTime;
        public bool WasAiming;
        public int StayedInHealingPool;
        public int StayedInBarrier;
        public int StayedInHealingPassive;
        public bool WasNearHealingPool;
        public bool WasNearBarrier;
        /// <summary>
        /// Nullable, so null means no weapon slot is recorded; any WeaponSlot value is a recorded
        /// slot.
        /// </summary>
        public WeaponSlot? WasPickedUpAmmo;
        public int LastTimeShot;
        public uint WasNearVent;
        public bool WasHasAmmo;
        public List<uint> AppliedKills;
        public bool WasResurrected;
        public bool WasExtinguish;
    }
}
