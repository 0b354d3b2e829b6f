/*
 * Swaps between a simple and a grenade joystick by activating one root, deactivating the other and
 * handing the chosen joystick to JoystickArea. Awake starts on the simple joystick without raising
 * the event. Setting IsGrenadeJoystick to its current value does nothing; otherwise it switches
 * and then raises OnJoystickChanged.
 */
using Aftermath.Client.Core.Utilities;
using Aftermath.Client.Views.UI.Components.Joystick;
using System;
using UnityEngine;

namespace Aftermath.Client.GamePlay.Views.Hud
{
	/// <summary>
	/// Switch between joysticks.
	/// </summary>
	[RequireComponent(typeof(JoystickArea))]
    public sealed class JoysticksSwitcherView : MonoBehaviour
    {
		[SerializeField]
		private Joystick _simpleJoystick;

		[SerializeField]
		private GameObject _simpleJoystickRoot;

		[SerializeField]
		private Joystick _grenadeJoystick;

		[SerializeField]
		private GameObject _grenadeJoystickRoot;

		private JoystickArea _joystickArea;

		private bool _isGrenadeJoystick;

		public event Action OnJoystickChanged;

		public bool IsGrenadeJoystick
		{
			get { return _isGrenadeJoystick; }
			set
			{
				if (_isGrenadeJoystick != value)
				{
					if (value)
					{
						SetJoystick(_grenadeJoystick, _grenadeJoystickRoot, _simpleJoystickRoot);
					}
					else
					{
						SetJoystick(_simpleJoystick, _simpleJoystickRoot, _grenadeJoystickRoot);
					}

					// The flag is updated before the event so handlers that read IsGrenadeJoystick
					// see the new value.
					_isGrenadeJoystick = value;
					OnJoystickChanged.SafeInvoke();
				}
			}
		}

		private void Awake()
		{
			_joystickArea = GetComponent<JoystickArea>();

			// Matches the false default of _isGrenadeJoystick, so the first switch to grenade is
			// seen as a change.
			SetJoystick(_simpleJoystick, _simpleJoystickRoot, _grenadeJoystickRoot);
		}

		private void SetJoystick(Joystick active, GameObject activeRoot, GameObject deactiveRoot)
		{
			activeRoot.SetActive(true);
			deactiveRoot.SetActive(false);

			_joystickArea.Joystick = active;
		}
    }
}
