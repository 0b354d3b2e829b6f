/*
 * Stores persistent hint statistics, serialized with Newtonsoft.Json: per-class match counts, how
 * often each hint was shown, shots per weapon type and several activity counters. Fields marked
 * JsonIgnore are runtime-only and are neither written nor read.
 */
using System.Collections.Generic;
using Aftermath.Client.GamePlay.Hints.Interfaces;
using Newtonsoft.Json;

namespace Aftermath.Client.GamePlay.Hints
{
    public class StorageHintData
    {
        public Dictionary<string, int> MatchesPlayedByClass;
        public Dictionary<string, int> ShownHintTimes;
        public Dictionary<string, int> CountShotsByWeaponType;
        public Dictionary<string, int> CountGamesWhenShownBasisSlides;

        public int CountStayedInHealingPassiveZone;
        public int CountStayedInBarrier;
        public int CountStayedInHealingPool;
        public int CountAmmoCollected;
        public int CountDestroyedBarrels;
        public int CountThrownGrenade;
        
        public string Version;
        
        /// <summary>
        /// WasInMatch and Hints exist only for the current run; Hints starts as an empty list from
        /// the constructor.
        /// </summary>
        [JsonIgnore] public bool WasInMatch = false;
        [JsonIgnore] public List<IHint> Hints;

        public StorageHintData()
        {
            MatchesPlayedByClass = new Dictionary<string, int>();
            ShownHintTimes = new Dictionary<string, int>();
            CountShotsByWeaponType = new Dictionary<string, int>();
            CountGamesWhenShownBasisSlides = new Dictionary<string, int>();

            Hints = new List<IHint>(0);
        }

        /// <summary>
        /// Sums the per-class match counts on every read, e.g. {assault: 3, sniper: 2} gives 5; an
        /// empty dictionary gives 0.
        /// </summary>
        public int TotalGames
        {
            get
            {
                var total = 0;
                foreach (var counter in MatchesPlayedByClass.Values)
                {
                    total += counter;
                }

                return total;
            }
        }

        /// <summary>
        /// Takes over other's dictionaries by reference, so both objects share them afterwards, and
        /// copies the integer counters; Version, WasInMatch and Hints keep their current values.
        /// </summary>
        public void Copy(StorageHintData other)
        {
            MatchesPlayedByClass = other.MatchesPlayedByClass;
            ShownHintTimes = other.ShownHintTimes;
            CountShotsByWeaponType = other.CountShotsByWeaponType;
            CountGamesWhenShownBasisSlides = other.CountGamesWhenShownBasisSlides;
            CountStayedInHealingPassiveZone = other.CountStayedInHealingPassiveZone;
            CountStayedInBarrier = other.CountStayedInBarrier;
            CountStayedInHealingPool = other.CountStayedInHealingPool;
            CountAmmoCollected = other.CountAmmoCollected;
            CountDestroyedBarrels = other.CountDestroyedBarrels;
            CountThrownGrenade = other.CountThrownGrenade;
        }
    }
}
