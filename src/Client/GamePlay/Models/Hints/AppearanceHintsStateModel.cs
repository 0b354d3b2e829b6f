/*
 * Per-match state for deciding when hints appear. It holds counters of matches played per class,
 * the last shown and closed time per hint key, and the player's ammo, grenade, death, resurrection
 * and movement facts. It also tracks which object-of-interest kinds are near. int.MaxValue stands
 * for "never" in start times and in the hint time lookups. Objects of interest are kept in a list
 * keyed by type: SetObjectOfInterestState updates by exact type, while GetObjectOfInterest matches
 * by flag inclusion and otherwise returns a shared empty object.
 */
using System.Collections.Generic;
using Aftermath.Client.GamePlay.Hints.Enums;

namespace Aftermath.Client.GamePlay.Models.Hints {
    public class AppearanceHintsStateModel {
        /// <summary>
        /// Copied in the constructor, so AddMatchPlayed never changes the caller's dictionary.
        /// </summary>
        private readonly Dictionary<string, int> _matchesPlayedByClass;
        private readonly Dictionary<string, int> _lastTimeHintShown;
        private readonly Dictionary<string, int> _lastTimeHintClosed;
        private readonly List<KeyValuePair<ObjectOfInterest, NearWorldObject>> _objectsOfInterest;

        private readonly NearWorldObject _defaultWorldObject = new NearWorldObject();

        public string PlayedClass;
        
        public bool HasPrimaryAmmo;
        public bool HasSecondaryAmmo;
        
        public bool HasMaxPrimaryAmmo;
        public bool HasMaxSecondaryAmmo;
        
        public bool IsGrenadeReady;

        /// <summary>
        /// int.MaxValue means the player has not run out of ammo since it was last reset.
        /// </summary>
        public int StartTimeNoHaveAmmo = int.MaxValue;

        public int TimeWhenStartedMatch;

        public DeadFrom DeadFrom; // dead from teammate / dead from opponent

        public bool IsPlayerResurrecting;
        public int StartTimeResurrected = int.MaxValue;
        
        public bool IsHintShowed;
        
        public int LastTimePlayerMove;
        public int LastTimeAimed;
        public int LastTimePlayerSlain;

        public bool IsInvisibilityNow;

        public List<StatusEffect> NowEffects;

        public List<string> HintsShowingNow;

        public AppearanceHintsStateModel(Dictionary<string, int> matchesPlayedByClass, string playedClass, int timeWhenStartedMatch) {
            _matchesPlayedByClass = new Dictionary<string, int>(matchesPlayedByClass);
            _lastTimeHintShown = new Dictionary<string, int>();
            _lastTimeHintClosed = new Dictionary<string, int>();
            _objectsOfInterest = new List<KeyValuePair<ObjectOfInterest, NearWorldObject>>();
            PlayedClass = playedClass;
            TimeWhenStartedMatch = timeWhenStartedMatch;
            NowWithWeapon = new SelectedNowWeapon();
            NowEffects = new List<StatusEffect>();
            HintsShowingNow = new List<string>();

            // Computed once here; AddMatchPlayed does not update it. For example, counts 3 and 2
            // give 5.
            foreach (var count in _matchesPlayedByClass.Values) {
                TotalCountMatched += count;
            }
        }

        public bool HasAmmo {
            get {
                return HasPrimaryAmmo || HasSecondaryAmmo;
            }
        }

        public SelectedNowWeapon NowWithWeapon { get; private set; }

        public int TotalCountMatched { get; private set; }

        public class SelectedNowWeapon {
            public string WeaponType;
        }

        public class NearWorldObject {
            public uint ObjectId;
            public bool IsNear; // is near now object or not
            public ObjectOfInterest Type;
        }

        /// <summary>
        /// An unseen class starts at 0 and becomes 1.
        /// </summary>
        public void AddMatchPlayed(string classType) {
            if (!_matchesPlayedByClass.ContainsKey(classType)) {
                _matchesPlayedByClass[classType] = 0;
            }
            _matchesPlayedByClass[classType]++;
        }

        public int GetMatchPlayed(string classType) {
            if (!_matchesPlayedByClass.ContainsKey(classType)) {
                return 0;
            }
            return _matchesPlayedByClass[classType];
        }

        public void SetLastTimeHintShown(string hint, int time) {
            _lastTimeHintShown[hint] = time;
        }

        /// <summary>
        /// int.MaxValue means the hint has never been shown.
        /// </summary>
        public int GetLastTimeHintShown(string hint) {
            if (!_lastTimeHintShown.ContainsKey(hint)) {
                return int.MaxValue;
            }
            return _lastTimeHintShown[hint];
        }

        public void SetLastTimeHintClosed(string hint, int time) {
            _lastTimeHintClosed[hint] = time;
        }

        /// <summary>
        /// int.MaxValue means the hint has never been closed.
        /// </summary>
        public int GetLastTimeHintClosed(string hint) {
            if (!_lastTimeHintClosed.ContainsKey(hint)) {
                return int.MaxValue;
            }
            return _lastTimeHintClosed[hint];
        }

        /// <summary>
        /// Finds or adds the entry for exactly this type, then overwrites its near flag and object
        /// id.
        /// </summary>
        public void SetObjectOfInterestState(ObjectOfInterest interest, bool isNear, uint objectId) {
            NearWorldObject interestObj = FindObjectOfInterest(interest);
            if (interestObj == null) {
                interestObj = new NearWorldObject();
                _objectsOfInterest.Add(new KeyValuePair<ObjectOfInterest, NearWorldObject>(interest, interestObj));
            }
            interestObj.IsNear = isNear;
            interestObj.ObjectId = objectId;
            interestObj.Type = interest;
        }

        /// <summary>
        /// Returns the first entry, in insertion order, whose flags all lie inside the query mask
        /// and whose ObjectId is nonzero. Querying A|B with a stored A of id 5 returns it. With no
        /// match, it returns one shared default object, ObjectId 0 and not near, so changing it
        /// affects every later miss.
        /// </summary>
        public NearWorldObject GetObjectOfInterest(ObjectOfInterest interest) {
            foreach (var objectOfInterest in _objectsOfInterest) {
                if ((interest & objectOfInterest.Key) == objectOfInterest.Key && objectOfInterest.Value.ObjectId != 0) {
                    return objectOfInterest.Value;
                }
            }
            return _defaultWorldObject;
        }

        /// <summary>
        /// Exact type equality, unlike the flag-mask match in GetObjectOfInterest.
        /// </summary>
        private NearWorldObject FindObjectOfInterest(ObjectOfInterest type) {
            for (var i = 0; i < _objectsOfInterest.Count; i++) {
                if (_objectsOfInterest[i].Key == type) {
                    return _objectsOfInterest[i].Value;
                }
            }
            return null;
        }
    }
}
