/*
 * Billboards this object by copying a camera's rotation every LateUpdate. It falls back to
 * Camera.main once at Awake, and with no camera it does nothing.
 */
using UnityEngine;

namespace Aftermath.Client.GamePlay.Views
{
	public sealed class LookAtCamera : UnityEngine.MonoBehaviour
	{
        [UnityEngine.SerializeField]
        private Camera _sourceCamera;

		private void Awake()
        {
			if (_sourceCamera == null)
            {
				_sourceCamera = Camera.main;
			}
		}

		private void LateUpdate()
        {
			if (_sourceCamera == null)
			{
				return;
			}

			transform.rotation = _sourceCamera.transform.rotation;
		}
	}
}
