/*
 * Tag component that holds only a public integer Id and has no behaviour of its own.
 */
using UnityEngine;


namespace Aftermath.Client.Views.UI.Hints
{
    public class HintParent : MonoBehaviour
    {
        public int Id;
    }
}
