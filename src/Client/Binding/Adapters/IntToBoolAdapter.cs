/*
 * Turns a bound int into a bool by comparing it with a threshold, using the comparison kind set in
 * the options asset.
 */
using UnityWeld.Binding;

namespace Aftermath.Client.Binding.Adapters
{
    [Adapter(typeof(int), typeof(bool), typeof(IntToBoolAdapterOptions))]
    public class IntToBoolAdapter : IAdapter
    {
        public object Convert(object valueIn, AdapterOptions options)
        {
            var intValue = (int)(valueIn);
            var intToBoolOptions = (IntToBoolAdapterOptions)options;

            // With TresholdValue 5: Less is true only below 5, ELess at 5 and below, Greater above
            // 5, EGreater at 5 and above, and Equal only at 5. Any other enum value yields false.
            switch (intToBoolOptions.TrueTresholdType)
            {
                case TresholdType.Less:
                    return intValue < intToBoolOptions.TresholdValue;
                case TresholdType.ELess:
                    return intValue <= intToBoolOptions.TresholdValue;
                case TresholdType.Greater:
                    return intValue > intToBoolOptions.TresholdValue;
                case TresholdType.EGreater:
                    return intValue >= intToBoolOptions.TresholdValue;
                case TresholdType.Equal:
                    return intValue == intToBoolOptions.TresholdValue;
                default:
                    return false;
            }
        }
    }
}
