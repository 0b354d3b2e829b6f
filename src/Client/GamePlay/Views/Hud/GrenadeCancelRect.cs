/*
 * Reports the pointer entering or leaving this rect as a hover flag through OnPointerHover, and
 * sends false whenever the object is enabled so a hover from before it was disabled does not
 * linger.
 */
using System;
using Aftermath.Client.Core.Utilities;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Aftermath.Client.GamePlay.Views.Hud
{
    public class GrenadeCancelRect : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
	{
		public event Action<bool> OnPointerHover;

		private void OnEnable()
		{
			OnPointerHover.SafeInvoke(false);
		}

		public void OnPointerEnter(PointerEventData eventData)
		{
			OnPointerHover.SafeInvoke(true);
		}

		public void OnPointerExit(PointerEventData eventData)
		{
			OnPointerHover.SafeInvoke(false);
		}
	}
}
