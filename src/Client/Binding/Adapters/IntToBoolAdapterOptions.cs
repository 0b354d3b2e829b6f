/*
 * Asset setting the int adapter's threshold; with the defaults, any value of 0 or more reads as
 * true.
 */
using UnityEngine;
using UnityWeld.Binding;

namespace Aftermath.Client.Binding.Adapters
{
    [CreateAssetMenu(menuName = "Unity Weld/Adapter options/Int to bool adapter options")]
    public class IntToBoolAdapterOptions : AdapterOptions
    {
        public TresholdType TrueTresholdType = TresholdType.EGreater;
        public int TresholdValue;
    }
}
