/*
 * Filters string-tagged calls such as animation events. OnEvent forwards to the linked handler
 * only when the id equals the serialized _id and ignores every other id.
 */
using UnityEngine;

namespace Aftermath.Client.Views.UI.AnimatorSetters
{
    public sealed class AnimationEventReceiver : MonoBehaviour
    {
        [SerializeField]
        private string _id;
        [SerializeField]
        private AnimationEventHandler _handler;

        public void OnEvent(string id)
        {
            if (id != _id)
            {
                return;
            }
            _handler.DoAction();
        }
    }
}
