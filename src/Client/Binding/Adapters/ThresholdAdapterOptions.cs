/*
 * Asset holding ThresholdAdapter settings; with the defaults, a value reads as true only when it
 * is strictly above 0.
 */
using UnityEngine;
using UnityWeld.Binding;

namespace Aftermath.Client.Binding.Adapters
{
    [CreateAssetMenu(menuName = "Unity Weld/Adapter options/Threshold adapter options")]
    public class ThresholdAdapterOptions : AdapterOptions
    {
        public float Threshold;

        public bool AbsoluteInput;
        public bool InverseOutput;
        public bool IncludeBorder;
    }
}
