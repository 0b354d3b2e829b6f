namespace Aftermath.Client.Views.UI.Input
{
    using UnityEngine;

    /// <summary>
    /// Общие параметры для UI
    /// </summary>
    public sealed class PersistentUIInput : MonoBehaviour
    {
        #region methods

        /// <summary>
        ///  Включить мультитач для UI
        /// </summary>
        public void ToggleMultitouch(bool isOn)
        {
            // Unity's flag is global: turning it off here limits touch input to the first touch
            // for the whole app, not only for this UI.
            Input.multiTouchEnabled = isOn;
        }

        #endregion
    }
};
