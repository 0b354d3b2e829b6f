/*
 * Turns a bound float into a rotation of that many degrees about the axis in the options asset,
 * using Quaternion.AngleAxis.
 */
using UnityEngine;
using UnityWeld.Binding;

namespace Aftermath.Client.Binding.Adapters
{
    [Adapter(typeof(float), typeof(Quaternion), typeof(FloatToQuaternionAdapterOptions))]
    public sealed class FloatToQuaternionAdapter : IAdapter
    {
        public object Convert(object valueIn, AdapterOptions options)
        {
            var optionsAxis = ((FloatToQuaternionAdapterOptions)options).Axis;
            return Quaternion.AngleAxis((float)valueIn, optionsAxis);
        }
    }
}
