/*
 * Formats a number of seconds as time text. Each enabled TimeSpan component is passed to the
 * options' format string in the fixed order days, hours, minutes, seconds, milliseconds.
 */
using System;
using UnityWeld.Binding;

namespace Aftermath.Client.Binding.Adapters
{
    [Adapter(typeof(float), typeof(string), typeof(SecondsToStringTimeAdapterOptions))]
    public sealed class SecondsToStringTimeAdapter : IAdapter
    {
        /// <summary>
        /// Reused across calls; enabled components fill it from slot 0, so placeholders count only
        /// the shown components.
        /// </summary>
        private readonly object[] _params = new object[5];

        public object Convert(object valueIn, AdapterOptions options)
        {
            var adapterOptions = (SecondsToStringTimeAdapterOptions)options;
            var seconds = (float)valueIn;
            // Components are parts of the span, not totals: with only minutes and seconds shown,
            // 3725 s gives 2 and 5, so "02:05", and the hour is dropped.
            var timeSpan = TimeSpan.FromSeconds(seconds);
            var index = 0;

            if (adapterOptions.ShowDays)
            {
                _params[index] = timeSpan.Days;
                index++;
            }
            if (adapterOptions.ShowHours)
            {
                _params[index] = timeSpan.Hours;
                index++;
            }
            if(adapterOptions.ShowMinutes)
            {
                _params[index] = timeSpan.Minutes;
                index++;
            }
            if (adapterOptions.ShowSeconds)
            {
                _params[index] = timeSpan.Seconds;
                index++;
            }
            if (adapterOptions.ShowMiliseconds)
            {
                _params[index] = timeSpan.Milliseconds;
            }

            return string.Format(adapterOptions.Format, _params);
        }
    }
}
