/*
 * Shows the time left until a target DateTime as hours and minutes. It refreshes once per second
 * while enabled and immediately when the target changes.
 */
namespace Aftermath.Client.Views.UI
{
    using System;
    using System.Collections;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// Компонент вывода таймера
    /// </summary>
    public sealed class TimerView : MonoBehaviour
    {
        #region fieldsValue

        private DateTime _time;

        #endregion

        #region properties

        /// <summary>
        ///  Отображаеоме время
        /// </summary>
        public DateTime Time
        {
            get { return _time; }
            set { if (_time != value)
              {
                  _time = value;
                  UpdateTime();
              }
            }
        }

        #endregion

        #region links on View

        /// <summary>
        /// Both format strings receive hours as {0} and minutes as {1}. The above-hour format is
        /// used whenever the hour count is non-zero.
        /// </summary>
        [SerializeField]
        private string _aboveHourFormat;
        [SerializeField]
        private string _belowHourFormat;

        [SerializeField]
        private Text _text;

        #endregion

        #region methods

        #region UnityAPI

        /// <summary>
        ///  При активации GameObject
        /// </summary>
        private void OnEnable()
        {
            StartCoroutine(TimeUpdating());
        }

        #endregion

        private void UpdateTime()
        {
            var current = DateTime.Now;
            // With less than one second left, the text is cleared.
            if (current + TimeSpan.FromSeconds(1) <= Time)
            {
                var time = Time - DateTime.Now;
                // TotalHours truncated to int counts whole hours, including hours beyond one day.
                var hours = (int)time.TotalHours;
                var minutes = time.Minutes;
                var seconds = time.Seconds;

                // Leftover seconds round the minutes up. For example, 1 h 2 min 30 s shows 1 and
                // 3, and 0 h 59 min 10 s carries over to 1 hour and 0 minutes, which switches to
                // the above-hour format.
                if (seconds > 0)
                {
                    minutes++;
                    if (minutes > 59)
                    {
                        minutes = 0;
                        hours++;
                    }
                }

                _text.text = String.Format(hours != 0 ? _aboveHourFormat : _belowHourFormat, hours, minutes);
            }
            else
            {
                _text.text = String.Empty;
            }
        }

        private IEnumerator TimeUpdating()
        {
            var waitForSeconds = new WaitForSeconds(1);

            while (true)
            {
                UpdateTime();
                yield return waitForSeconds;
            }
        }

        #endregion
    }
}
