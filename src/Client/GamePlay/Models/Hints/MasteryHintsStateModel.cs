/*
 * Counts how many times each hint key was closed and how many shots each weapon name fired, and
 * exposes public counters and durations for zones, ammo, barrels and grenades. The dictionary and
 * list passed to the constructor are stored by reference rather than copied. As a result, every
 * add made here also changes the caller's collections. Shots are kept in a list of pairs that is
 * searched linearly, so each weapon name holds at most one entry.
 */
using System.Collections.Generic;

namespace Aftermath.Client.GamePlay.Models.Hints
{
    public class MasteryHintsStateModel
    {
        private readonly Dictionary<string, int> _closedHintTimes;
        private readonly List<KeyValuePair<string, int>> _countShotsByWeaponType;
        public int CountStayedInHealingPassiveZone;
        public int CountStayedInBarrier;
        public int CountStayedInHealingPool;
        public int DurationStayedInHealingPassiveZone;
        public int DurationStayedInBarrier;
        public int DurationStayedInHealingPool;
        public int CountAmmoCollected;
        public int CountDestroyedBarrels;
        public int CountThrownGrenade;

        public MasteryHintsStateModel(Dictionary<string, int> closedHintTimes,
            List<KeyValuePair<string, int>> countShotsByWeaponType)
        {
            _closedHintTimes = closedHintTimes;
            _countShotsByWeaponType = countShotsByWeaponType;
        }

        public Dictionary<string, int> ClosedHintTimes
        {
            get { return _closedHintTimes; }
        }

        public List<KeyValuePair<string, int>> CountShotsByWeaponType
        {
            get { return _countShotsByWeaponType; }
        }

        /// <summary>
        /// Recomputed on every read by summing all entries; for example, entries (pistol, 3) and
        /// (rifle, 5) give 8, and an empty list gives 0.
        /// </summary>
        public int CountShots
        {
            get
            {
                var countShot = 0;
                for (var i = 0; i < _countShotsByWeaponType.Count; i++)
                {
                    countShot += _countShotsByWeaponType[i].Value;
                }

                return countShot;
            }
        }

        /// <summary>
        /// Searches linearly for the first entry whose key equals weapon. A new name is appended
        /// with count 1. A known name gets a new pair instead, because KeyValuePair is immutable;
        /// for example, (rifle, 5) becomes (rifle, 6).
        /// </summary>
        public void AddShotFromWeaponType(string weapon)
        {
            var keyOf = -1;
            for (var i = 0; i < _countShotsByWeaponType.Count; i++)
            {
                if (_countShotsByWeaponType[i].Key != weapon) continue;
                keyOf = i;
                break;
            }

            if (keyOf < 0)
            {
                _countShotsByWeaponType.Add(new KeyValuePair<string, int>(weapon, 1));
            }
            else
            {
                var value = _countShotsByWeaponType[keyOf].Value;
                _countShotsByWeaponType[keyOf] = new KeyValuePair<string, int>(weapon, value + 1);
            }
        }

        /// <summary>
        /// Returns the count of the first matching entry, or 0 for a weapon never recorded.
        /// </summary>
        public int GetShotFromWeaponType(string weapon)
        {
            for(var i = 0; i < _countShotsByWeaponType.Count; i++)
            {
                if (_countShotsByWeaponType[i].Key == weapon)
                {
                   return _countShotsByWeaponType[i].Value;
                }  
            }

            return 0;
        }

        public void AddClosedHint(string hint)
        {
            // A missing key is seeded with 0 so that the increment below can run. The first call
            // for a hint stores 1 and the second stores 2.
            if (!_closedHintTimes.ContainsKey(hint))
            {
                _closedHintTimes[hint] = 0;
            }

            _closedHintTimes[hint]++;
        }

        /// <summary>
        /// Gives 0 for a hint that was never closed, instead of throwing as the dictionary indexer
        /// would.
        /// </summary>
        public int GetCountClosedHint(string hint)
        {
            return _closedHintTimes.ContainsKey(hint)
                ? _closedHintTimes[hint]
                : 0;
        }
    }
}
