/*
 * Per-match timestamps used to decide when hints disappear, mostly initialized to int.MaxValue to
 * mean the event has not happened. Last shot times are also kept per weapon slot and per weapon
 * type. The combined ammo properties return the later of the primary and secondary times, ignoring
 * whichever one is unset.
 */
using System.Collections.Generic;
using Aftermath.Common.RuleBook;

namespace Aftermath.Client.GamePlay.Models.Hints {
    public class DisappearanceHintsStateModel {
        private readonly Dictionary<WeaponSlot, int> _lastTimeShotSlot;
        private readonly Dictionary<string, int> _lastTimeShotWeaponType;

        /// <summary>
        /// Starts at 0, unlike the other timestamps, which start at int.MaxValue.
        /// </summary>
        public int LastTimeAppearExtinguish;

        public int LastTimeShowHint = int.MaxValue;

        public int LastTimeStartMoved = int.MaxValue;

        public int LastTimeStartAimed = int.MaxValue;

        public int LastTimePrimaryAmmoCollected = int.MaxValue;

        public int LastTimeSecondaryAmmoCollected = int.MaxValue;

        public int LastTimeInvisibiltyActivated = int.MaxValue;

        public int LastTimeReloaded = int.MaxValue;

        public int LastTimeChangedWeapon = int.MaxValue;

        public int LastTimeThrownGrenade = int.MaxValue;

        public int LastTimeWasNearPrimaryAmmo = int.MaxValue;

        public int LastTimeWasNearSecondaryAmmo = int.MaxValue;

        public int LastTimeWasNearBarrel = int.MaxValue;

        public int LastTimeHealingPoolDisappeared = int.MaxValue;

        public int LastTimeBarrierDisappeared = int.MaxValue;

        public int LastTimeAllyWasNear = int.MaxValue;
        
        public int LastTimeEnemyWasNear = int.MaxValue;

        public int LastTimeWasNearVent = int.MaxValue;

        public int LastTimeWasInVent = int.MaxValue;

        public DisappearanceHintsStateModel() {
            _lastTimeShotSlot = new Dictionary<WeaponSlot, int>();
            _lastTimeShotWeaponType = new Dictionary<string, int>();
        }

        /// <summary>
        /// Primary 100 and secondary unset gives 100; 100 and 250 gives 250; both unset gives
        /// int.MaxValue.
        /// </summary>
        public int LastTimeAmmoCollected {
            get {
                if (LastTimePrimaryAmmoCollected == int.MaxValue) {
                    return LastTimeSecondaryAmmoCollected;
                }
                if (LastTimeSecondaryAmmoCollected == int.MaxValue) {
                    return LastTimePrimaryAmmoCollected;
                }
                return LastTimePrimaryAmmoCollected > LastTimeSecondaryAmmoCollected
                    ? LastTimePrimaryAmmoCollected
                    : LastTimeSecondaryAmmoCollected;
            }
        }

        /// <summary>
        /// Same rule as LastTimeAmmoCollected: the later of the two set times, or int.MaxValue when
        /// neither is set.
        /// </summary>
        public int LastTimeWasNearAmmo {
            get {
                if (LastTimeWasNearPrimaryAmmo == int.MaxValue) {
                    return LastTimeWasNearSecondaryAmmo;
                }
                if (LastTimeWasNearSecondaryAmmo == int.MaxValue) {
                    return LastTimeWasNearPrimaryAmmo;
                }
                return LastTimeWasNearPrimaryAmmo > LastTimeWasNearSecondaryAmmo
                    ? LastTimeWasNearPrimaryAmmo
                    : LastTimeWasNearSecondaryAmmo;
            }
        }

        public void SetLastTimeShotSlot(WeaponSlot slot, int time) {
            _lastTimeShotSlot[slot] = time;
        }

        /// <summary>
        /// int.MaxValue means the slot was never fired.
        /// </summary>
        public int GetLastTimeShotSlot(WeaponSlot slot) {
            if (!_lastTimeShotSlot.ContainsKey(slot)) {
                return int.MaxValue;
            }
            return _lastTimeShotSlot[slot];
        }

        public void SetLastTimeShotWeaponType(string weapon, int time) {
            _lastTimeShotWeaponType[weapon] = time;
        }

        /// <summary>
        /// int.MaxValue means this weapon type was never fired.
        /// </summary>
        public int GetLastTimeShotWeaponType(string weapon) {
            if (!_lastTimeShotWeaponType.ContainsKey(weapon)) {
                return int.MaxValue;
            }
            return _lastTimeShotWeaponType[weapon];
        }
    }
}
