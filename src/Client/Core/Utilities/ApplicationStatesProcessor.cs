/*
 * Re-raises Unity's application pause, quit and focus messages as C# events, so code that is not a
 * MonoBehaviour can react to them. ExecuteInEditMode means these messages are also forwarded in
 * the editor.
 */
using System;
using UnityEngine;

namespace Aftermath.Client.Core.Utilities
{
    [ExecuteInEditMode]
    public sealed class ApplicationStatesProcessor : MonoBehaviour, IApplicationStatesProcessor
    {
        public event Action<bool> OnApplicationPaused;
        public event Action OnApplicationQuited;
        public event Action<bool> OnApplicationFocused;
        
        /// <summary>
        /// Unity calls these by name, so the method names must stay exactly as they are.
        /// </summary>
        public void OnApplicationPause(bool pauseStatus)
        {
            OnApplicationPaused.SafeInvoke(pauseStatus);
        }

        public void OnApplicationQuit()
        {
            OnApplicationQuited.SafeInvoke();
        }

        public void OnApplicationFocus(bool hasFocus)
        {
            OnApplicationFocused.SafeInvoke(hasFocus);
        }
    }
}
