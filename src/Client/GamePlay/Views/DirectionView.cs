/*
 * Switches between a moving object and a standing object, turning the other one off first so only
 * the requested one stays active.
 */
using UnityEngine;

namespace Aftermath.Client.GamePlay.Views
{
    public sealed class DirectionView : MonoBehaviour
    {
        [SerializeField]
        private GameObject _moving;

        [SerializeField]
        private GameObject _standing;

        public void SetMoving()
        {
            _standing.SetActive(false);
            _moving.SetActive(true);
        }

        public void SetStanding()
        {
            _moving.SetActive(false);
            _standing.SetActive(true);
        }
    }
}
