/*
 * Turns keyboard input into HUD controls on every tick: W, A, S and D steer the HUD's left
 * joystick direction, releasing a FireN button taps the Nth weapon that can currently be used, and
 * J switches the joystick between dynamic and fixed. The constructor puts the weapon panel's three
 * view models into a list in a fixed order. The AvailableWeaponIdx indexes refer to that order.
 * Tick reads only Unity's Input state and the panel's flags, so it has no state of its own between
 * frames.
 */
using Aftermath.Client.GamePlay.Presentation.ViewModels;
using Aftermath.Client.Presentation.ViewModels.Windows;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace Aftermath.Client.GamePlay.Services
{
	public class KeyboardInputService : ITickable
	{
		private const KeyCode MoveForwardKey = KeyCode.W;
		private const KeyCode MoveBackKey = KeyCode.S;
		private const KeyCode MoveLeftKey = KeyCode.A;
		private const KeyCode MoveRightKey = KeyCode.D;
		private const KeyCode JoystickTypeKey = KeyCode.J;

		private const int InputMagnitude = 1;

		private readonly HudScreen _hudScreen;
		private readonly WeaponPanel _weaponPanel;
		private readonly List<WeaponViewModel> _weapons;

		public KeyboardInputService(HudScreen hudScreen, WeaponPanel weaponPanel)
		{
			_hudScreen = hudScreen;
			_weaponPanel = weaponPanel;
			// The order matters: index 0 is the default weapon, 1 the primary and 2 the secondary,
			// matching the values AvailableWeaponIdx yields.
			_weapons = new List<WeaponViewModel>()
			{
				_weaponPanel.DefaultWeaponInfo,
				_weaponPanel.PrimaryWeaponInfo,
				_weaponPanel.SecondaryWeaponInfo
			};
		}

		public void Tick()
		{
			var inputCommands = Vector2.zero;
			var hasInput = false;

			// Opposite keys are not summed: the later check overwrites the axis, so holding W and
			// S gives y = -1 and holding A and D gives x = 1.
			if (Input.GetKey(MoveForwardKey))
			{
				inputCommands.y = InputMagnitude;
				hasInput = true;
			}
			if (Input.GetKey(MoveBackKey))
			{
				inputCommands.y = -InputMagnitude;
				hasInput = true;
			}
			if (Input.GetKey(MoveLeftKey))
			{
				inputCommands.x = -InputMagnitude;
				hasInput = true;
			}
			if (Input.GetKey(MoveRightKey))
			{
				inputCommands.x = InputMagnitude;
				hasInput = true;
			}
			// A release counts as input so that, on the frame the last movement key is lifted, the
			// block below can set the direction to zero.
			if (Input.GetKeyUp(MoveForwardKey) ||
				Input.GetKeyUp(MoveBackKey) ||
				Input.GetKeyUp(MoveLeftKey) ||
				Input.GetKeyUp(MoveRightKey))
			{
				hasInput = true;
			}

			if (hasInput)
			{
				if (!Input.GetKey(MoveForwardKey) &&
					!Input.GetKey(MoveBackKey) &&
					!Input.GetKey(MoveLeftKey) &&
					!Input.GetKey(MoveRightKey))
				{
					_hudScreen.LeftJoyistickDirection = Vector2.zero;
				}
				else
				{
					// Moves halfway toward the new direction each frame instead of snapping; W
					// plus D gives (1, 1), normalized to about (0.707, 0.707).
					_hudScreen.LeftJoyistickDirection = Vector3.Slerp(_hudScreen.LeftJoyistickDirection,
						inputCommands.normalized,
						0.5f);
				}
			}

			// Button numbers start at 1 and count only usable weapons. If the default weapon is
			// inactive and only the primary has ammo, Fire1 taps _weapons[1].
			var weaponIdx = 1;
			foreach (var idx in AvailableWeaponIdx)
			{
				if (Input.GetButtonUp($"Fire{weaponIdx}"))
				{
					_weapons[idx].OnTap();
				}

				++weaponIdx;
			}

			if (Input.GetKeyDown(JoystickTypeKey))
			{
				_hudScreen.IsJoysticDynamic = !_hudScreen.IsJoysticDynamic;
			}
		}

		/// <summary>
		/// Yields indexes into _weapons in ascending order. It is re-evaluated on each enumeration,
		/// so ammo and activity changes show up on the next tick.
		/// </summary>
		private IEnumerable<int> AvailableWeaponIdx
		{
			get
			{
				if (_weaponPanel.DefaultWeaponInfo.IsActive)
					yield return 0;

				if (!_weaponPanel.PrimaryWeaponInfo.IsNoAmmo)
					yield return 1;

				if (!_weaponPanel.SecondaryWeaponInfo.IsNoAmmo)
					yield return 2;
			}
		}
	}
}
