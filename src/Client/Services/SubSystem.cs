/*
 * Gives subsystems a shared launch and finish lifecycle that tracks state and queues success and
 * failure callbacks. Subclasses do the actual work in DoLaunch, DoFinish and DoCancelLaunch, and
 * report how a launch ended by calling OnLaunchSuccess or OnLaunchFailure.
 */
using System;
using Aftermath.Client.Core.Utilities;

namespace Aftermath.Client.Services {

	public abstract class SubSystem : ISubSystem {

		#region Public API

		public SystemState State { get { return _state; } }

		/// <summary>
		/// If the system is already running, onSuccess fires at once and neither callback is
		/// stored. Callers that arrive during a launch only add their callbacks, so DoLaunch runs
		/// once per launch.
		/// </summary>
		public void Launch(Action onSuccess, Action onFailure) {
			if (_state == SystemState.Running) {
				onSuccess.SafeInvoke();
				return;
			}
			_onSuccess += onSuccess;
			_onFailure += onFailure;
			if (_state != SystemState.Launching) {
				_state = SystemState.Launching;
				DoLaunch();
			}
		}

		
		/// <summary>
		/// Finishing during a launch cancels it and fires the queued failure callbacks.
		/// </summary>
		public void Finish() {
			if (_state == SystemState.Stopped) {
				return;
			}
			if (_state == SystemState.Running) {
				DoFinish();
				_state = SystemState.Stopped;
			} else {
				DoCancelLaunch();
				OnLaunchFailure();
			}
		}

		#endregion
		#region Implemetation

		protected abstract void DoLaunch();
		protected abstract void DoFinish();
		protected abstract void DoCancelLaunch();

		/// <summary>
		/// Callbacks are detached before invoking, so a Launch made from inside a callback sees the
		/// Running state and an empty queue.
		/// </summary>
		protected void OnLaunchSuccess() {
			_state = SystemState.Running;
			var oldOnSuccess = _onSuccess;
			_onSuccess = null;
			_onFailure = null;
			oldOnSuccess.SafeInvoke();
		}

		protected void OnLaunchFailure() {
			_state = SystemState.Stopped;
			var oldOnFailure = _onFailure;
			_onSuccess = null;
			_onFailure = null;
			oldOnFailure.SafeInvoke();
		}

		#endregion
		#region Fields

		SystemState _state;
		Action _onSuccess;
		Action _onFailure;

		#endregion

	}
}
