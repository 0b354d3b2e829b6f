/*
 * Empty marker component with no fields or behaviour; its presence alone tags the object.
 */
using UnityEngine;


namespace Aftermath.Client.Views.UI.Hints
{
    public class HintText : MonoBehaviour
    {
    }
}
