/*
 * Animates a levelled progress bar from a ProgressionInfo snapshot. It exposes Level, LevelUp,
 * Filling and two progress values, which listeners read when the matching UnityEvent fires.
 * Setting Info, or enabling the object while Info is set, restarts a coroutine that splits the
 * gain into per-level segments. For each segment it fills the back bar first and the main bar
 * after it, with delays and a level change between segments. Disabling the object stops the
 * coroutine and clears Filling.
 */
namespace Aftermath.Client.Views.UI.Rewards
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;
    using UnityEngine.Events;

    public sealed class ProgressionRewardView : MonoBehaviour
    {
        #region properties

        public int Level { get; private set; }

        public bool LevelUp { get; private set; }

        public bool Filling { get; private set; }

        public float MainProgress { get; private set; }

        public float BackProgress { get; private set; }

        /// <summary>
        /// Info is compared by reference, so assigning the same instance again after changing it
        /// does not restart the animation. On an inactive object the value is only stored, and
        /// OnEnable starts the animation later.
        /// </summary>
        public ProgressionInfo Info { get { return _info; } set { if (_info != value) { _info = value; if (!gameObject.activeInHierarchy) return; LaunchAnimation(); } } }

        #endregion properties

        #region events

        public UnityEvent LevelChanged;
        public UnityEvent LevelUpChanged;
        public UnityEvent MainProgressChanged;
        public UnityEvent BackProgressChanged;
        public UnityEvent LevelUpSet;
        public UnityEvent FillingLaunched;
        public UnityEvent FillingFinished;

        #endregion events

        #region fields

        [SerializeField]
        private float _mainProgressSpeed;
        [SerializeField]
        private float _backProgressSpeed;
        [SerializeField]
        private float _levelUpDelay;
        [SerializeField]
        private float _animationStartDelay;

        private ProgressionInfo _info;
        private Coroutine _coroutine;

        #endregion fields

        #region methods

        #region Unity API

        private void OnEnable()
        {
            if (_info == null)
                return;

            LaunchAnimation();
        }

        private void OnDisable()
        {
            CancelAnimation();
            // Clearing Filling here raises FillingFinished when the animation was stopped
            // mid-segment, so listeners do not stay in the filling state.
            SetFilling(false);
        }

        #endregion Unity API

        private void SetLevel(int level)
        {
            if (Level != level)
            {
                Level = level;
                if (LevelChanged != null)
                    LevelChanged.Invoke();
            }
        }

        private void SetLevelUp(bool levelUp)
        {
            if (LevelUp != levelUp)
            {
                LevelUp = levelUp;
                if (LevelUpChanged != null)
                    LevelUpChanged.Invoke();
                // LevelUpSet fires only on the change from false to true. LevelUp is reset only at
                // the start of a run, so later level changes in the same run raise LevelChanged
                // but not LevelUpSet.
                if (LevelUp && LevelUpSet != null)
                    LevelUpSet.Invoke();
            }
        }

        private void SetFilling(bool filling)
        {
            if (Filling != filling)
            {
                Filling = filling;
                var changed = Filling ? FillingLaunched : FillingFinished;
                if (changed != null)
                    changed.Invoke();
            }
        }

        private void SetMainProgress(float progress)
        {
            if (MainProgress != progress)
            {
                MainProgress = progress;
                if (MainProgressChanged != null)
                    MainProgressChanged.Invoke();
            }
        }

        private void SetBackProgress(float progress)
        {
            if (BackProgress != progress)
            {
                BackProgress = progress;
                if (BackProgressChanged != null)
                    BackProgressChanged.Invoke();
            }
        }

        private void LaunchAnimation()
        {
            // Stopping any running coroutine first keeps a single animation coroutine running at a
            // time.
            CancelAnimation();
            _coroutine = StartCoroutine(Antimation());
        }

        private void CancelAnimation()
        {
            if (_coroutine != null)
            {
                StopCoroutine(_coroutine);
                _coroutine = null;
            }
        }

        private IEnumerator Antimation()
        {
            // Level, Value and Increment are read once when the run starts.
            var levels = Info.Levels;
            var level = Info.Level;
            var value = Info.Value;
            var increment = Info.Increment;

            SetLevel(level);
            SetLevelUp(false);
            var levelUpDelay = new WaitForSeconds(_levelUpDelay);
            yield return new WaitForSeconds(_animationStartDelay);

            var points = GetAnimationPoints(value, level, increment, levels);
            for (var i = 0; i < points.Count; i++)
            {
                if (i > 0)
                {
                    yield return levelUpDelay;
                    SetLevel(level + i);
                    SetLevelUp(true);
                    yield return levelUpDelay;
                }

                SetFilling(true);

                var point = points[i];
                // Both bars cover the same distance, so each duration is that distance divided by
                // the bar's speed. For example, a segment from 0.8 to 1 at speed 0.5 takes 0.4
                // seconds.
                var mainProgressTime = (point.y - point.x) / _mainProgressSpeed;
                var backProgressTime = (point.y - point.x) / _backProgressSpeed;

                SetMainProgress(point.x);
                SetBackProgress(point.x);

                // The back bar reaches the segment end first, and then the main bar follows. Each
                // sample is applied on its own frame.
                foreach (var sample in Interpolate(point, backProgressTime))
                {
                    SetBackProgress(sample);
                    yield return null;
                }

                foreach (var sample in Interpolate(point, mainProgressTime))
                {
                    SetMainProgress(sample);
                    yield return null;
                }

                SetFilling(false);
            }

            _coroutine = null;
        }

        /// <summary>
        /// Yields one sample per frame while the elapsed time is below the duration, then the exact
        /// end value. A zero duration yields only the end value.
        /// </summary>
        private static IEnumerable<float> Interpolate(Vector2 piece, float time)
        {
            float elapsed = 0;
            while (elapsed < time)
            {
                yield return Mathf.Lerp(piece.x, piece.y, elapsed / time);
                elapsed += Time.deltaTime;
            }
            yield return piece.y;
        }

        /// <summary>
        /// Splits the increment into fractions of each level's threshold, where levels[l + 1] is
        /// the amount needed to leave level l. Example with thresholds 2:100 and 3:200, starting at
        /// level 1 with value 80 and increment 150: the first segment fills 80 to 100, giving (0.8,
        /// 1). The remaining 130 gives (0, 0.65) in level 2, and the loop stops there. Starting at
        /// or above the top level gives a single full (1, 1) segment.
        /// </summary>
        private static List<Vector2> GetAnimationPoints(int value, int level, int increment, Dictionary<int, int> levels)
        {
            var points = new List<Vector2>();
            var maxLevel = levels.Max(l => l.Key);
            if (level >= maxLevel)
            {
                points.Add(new Vector2 { x = 1, y = 1 });
                return points;
            }

            for (var l = level; l < maxLevel; l++)
            {
                var maxIncrement = System.Math.Min(levels[l + 1] - value, increment);
                var point = new Vector2(value, value + maxIncrement);
                point.x /= levels[l + 1];
                point.y /= levels[l + 1];
                points.Add(point);
                increment -= maxIncrement;

                if (increment == 0)
                    break;

                value = 0;
            }

            // When the last segment ends full, one more segment is added for the level reached:
            // (0, 0) below the top level, or (1, 1) at the top. For example, value 80 with
            // increment 20 at level 1 of 3 adds (0, 0), which is shown as level 2.
            if (points[points.Count - 1].y >= 1)
            {
                level += points.Count;
                points.Add(new Vector2 { x = level != maxLevel ? 0 : 1, y = level != maxLevel ? 0 : 1 });
            }

            return points;
        }

        #endregion methods
    }


    #region classes

    /// <summary>
    /// Snapshot the view animates from. Levels maps level numbers to the amount needed to reach
    /// them, Level and Value give the starting point, and Increment is the gain to show.
    /// </summary>
    public sealed class ProgressionInfo
    {
        public Dictionary<int, int> Levels;
        public int Level;
        public int Value;
        public int Increment;
    }

    #endregion classes
}
