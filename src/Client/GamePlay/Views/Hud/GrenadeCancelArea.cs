/*
 * Decides every frame whether the joystick is in the grenade cancel region and raises
 * OnCancelAreaChanged only when that answer flips. The answer comes from a world-space,
 * axis-aligned overlap test between the cancel rect and the current joystick's rect. While
 * GrenadeCancelRect reports pointer hover the answer is forced to true. If a JoysticksSwitcherView
 * sits on the same object, the check also runs right after it swaps the joystick, so the result
 * matches the new joystick immediately.
 */
using Aftermath.Client.Core.Utilities;
using Aftermath.Client.Views.UI.Components.Joystick;
using UnityEngine;
using UnityEngine.Events;

namespace Aftermath.Client.GamePlay.Views.Hud
{
	/// <summary>
	/// Component detect joystick pointer in grenade cancel area.
	/// </summary>
	[RequireComponent(typeof(JoystickArea))]
    public sealed class GrenadeCancelArea : MonoBehaviour
    {
		public UnityEvent OnCancelAreaChanged = new UnityEvent();

		[SerializeField]
		private RectTransform _cancelArea;

		[SerializeField]
		private GrenadeCancelRect _grenadeCancelRect;

		private JoystickArea _joystickArea;
		private bool _onPointerHover;
		private bool _isJoystickInCancelArea;
		private JoysticksSwitcherView _joysticksSwitcherView;

		/// <summary>
		/// Reused buffers for GetWorldCorners, which fills them in the order bottom-left, top-left,
		/// top-right, bottom-right.
		/// </summary>
		private readonly Vector3[] _firstRectConers = new Vector3[4];
		private readonly Vector3[] _secondRectConers = new Vector3[4];

		public bool IsJoystickInCancelArea
		{
			get { return _isJoystickInCancelArea; }
			set
			{
				// Guarding on change means listeners fire once per transition, not once per frame.
				if (_isJoystickInCancelArea != value)
				{
					_isJoystickInCancelArea = value;
					OnCancelAreaChanged.Invoke();
				}
			}
		}

		private void Awake()
		{
			_joystickArea = GetComponent<JoystickArea>();

			_grenadeCancelRect.OnPointerHover += OnPointerHover;

			_joysticksSwitcherView = GetComponent<JoysticksSwitcherView>();
			if (_joysticksSwitcherView != null)
			{
				_joysticksSwitcherView.OnJoystickChanged += OnJoystickSwitch;
			}
		}

		private void OnJoystickSwitch()
		{
			CaclCancel();
		}

		private void OnPointerHover(bool value)
		{
			_onPointerHover = value;
		}

        private void Update()
        {
			CaclCancel();
        }

		private void CaclCancel()
		{
			Joystick joystick = _joystickArea.Joystick;

			// A joystick at rest (zero direction) never counts as being in the area, even if its
			// rect overlaps.
			if (joystick != null && joystick.Direction != Vector2.zero)
			{
				IsJoystickInCancelArea = RectOverlaps(_cancelArea, joystick.RectTransform);
			}
			else
			{
				IsJoystickInCancelArea = false;
			}

			// Hover can only force the result to true; it never clears an overlap found above.
			if (_onPointerHover)
			{
				IsJoystickInCancelArea = _onPointerHover;
			}
		}

		public bool RectOverlaps(RectTransform rectTrans1, RectTransform rectTrans2)
		{
			rectTrans1.GetWorldCorners(_firstRectConers);
			rectTrans2.GetWorldCorners(_secondRectConers);

			// Strict comparisons mean rects that only share an edge do not overlap, e.g. cancel x
			// 0 to 100 and joystick x 100 to 150 fails on 100 < 100.
			return _secondRectConers[2].x > _firstRectConers[0].x
				&& _secondRectConers[0].x < _firstRectConers[2].x
				&& _secondRectConers[1].y > _firstRectConers[0].y
				&& _secondRectConers[0].y < _firstRectConers[1].y;
		}
	}
}
