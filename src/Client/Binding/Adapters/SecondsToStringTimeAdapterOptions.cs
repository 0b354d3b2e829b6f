/*
 * Asset choosing which time components SecondsToStringTimeAdapter passes and the format that
 * places them; the defaults give minutes and seconds, such as "02:05".
 */
using UnityEngine;
using UnityWeld.Binding;

namespace Aftermath.Client.Binding.Adapters
{
    [CreateAssetMenu(menuName = "Unity Weld/Adapter options/Seconds to string time adapter options")]
    public sealed class SecondsToStringTimeAdapterOptions : AdapterOptions
    {
        public string Format = "{0:00}:{1:00}";
        public bool ShowDays;
        public bool ShowHours;
        public bool ShowMinutes = true;
        public bool ShowSeconds = true;
        public bool ShowMiliseconds;
    }
}
