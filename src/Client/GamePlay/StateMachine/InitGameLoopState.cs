using Aftermath.Client.Core.StateMachine;
using Aftermath.Client.Core.Utilities;
using Aftermath.Client.GamePlay.Core;
using Aftermath.Client.Services.Network.Gameplay;

namespace Aftermath.Client.GamePlay.StateMachine
{
	/// <summary>
	/// Asks the game-loop initialize service to initialize and switches to InGameplayState when it
	/// reports completion. The completion handler is attached on entry and removed on exit and on
	/// disposal.
	/// </summary>
	public sealed class InitGameLoopState : ReconnectableState
	{
		private readonly IGameLoopInitializeService _gameLoopInitializeService;

		public InitGameLoopState(IGameplayConnection gameplayConnection,
			IGameLoopInitializeService gameLoopInitializeService, IApplicationStatesProcessor applicationStatesProcessor)
			: base(gameplayConnection, applicationStatesProcessor)
		{
			_gameLoopInitializeService = gameLoopInitializeService;
		}

		public override void Dispose()
		{
			base.Dispose();
			if (_gameLoopInitializeService != null)
			{
				_gameLoopInitializeService.OnInitilized -= OnGameLoopInitialized;
			}
		}

		public override void OnEnter(Common.Utils.StateMachine.IFiniteStateMachine finiteStateMachine)
		{
			base.OnEnter(finiteStateMachine);
			// Subscribing before Initialize means a completion raised from within Initialize is
			// still caught.
			_gameLoopInitializeService.OnInitilized += OnGameLoopInitialized;
			_gameLoopInitializeService.Initialize();
		}

		public override void OnExit(Common.Utils.StateMachine.IFiniteStateMachine finiteStateMachine)
		{
			base.OnExit(finiteStateMachine);
			// Removing the handler on exit keeps a later completion from switching states while
			// another state is active.
			_gameLoopInitializeService.OnInitilized -= OnGameLoopInitialized;
		}

		private void OnGameLoopInitialized()
		{
			CurrentFiniteStateMachine.SetState<InGameplayState>();
		}
	}
}
