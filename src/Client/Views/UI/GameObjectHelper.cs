/*
 * Exposes the GameObject's own active flag as a settable property. The getter reads activeSelf, so
 * it does not reflect inactive parents.
 */
using UnityEngine;


namespace Aftermath.Client.Views.UI
{
    public class GameObjectHelper : MonoBehaviour
    {
        public bool Active
        {
            get { return gameObject.activeSelf; }
            set { gameObject.SetActive(value); }
        }
    }
}
