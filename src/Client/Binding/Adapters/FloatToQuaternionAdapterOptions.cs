/*
 * Asset holding the axis that FloatToQuaternionAdapter rotates around, set in the editor.
 */
using UnityEngine;
using UnityWeld.Binding;

namespace Aftermath.Client.Binding.Adapters
{
    [CreateAssetMenu(menuName = "Unity Weld/Adapter options/Float to quaternion adapter options")]
    public sealed class FloatToQuaternionAdapterOptions : AdapterOptions
    {
        public Vector3 Axis;
    }
}
