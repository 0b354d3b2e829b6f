/*
 * Abstract MonoBehaviour base, so selector parameters live as components on GameObjects.
 */
using UnityEngine;

namespace Aftermath.Client.Binding.Selectors
{
    public abstract class ViewModelSelectorParameters : MonoBehaviour
    {

    }
}
