// Stand-in for UnityWeld's UnityWeld.Binding.AdapterOptions: the asset that carries an adapter's
// settings (derived classes add the fields).
using UnityEngine;

namespace UnityWeld.Binding
{
    public class AdapterOptions : ScriptableObject
    {
    }
}
