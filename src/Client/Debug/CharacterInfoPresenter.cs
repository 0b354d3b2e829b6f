/*
 * While it exists, keeps the character info debug page enabled, and on each tick tries to fill
 * that page's view model with the local avatar's max health from the latest server game state.
 * After the first success it does nothing more. Dispose disables the page again.
 */
using System;
using Aftermath.Client.GamePlay.Core;
using Aftermath.Client.GamePlay.Providers;
using Zenject;

namespace Aftermath.Client.Debug
{
    public class CharacterInfoPresenter : IDisposable, ITickable
    {
        private readonly DebugWindow _debugWindow;
        private readonly CharacterInfoModel _characterInfoModel;
        private readonly CharacterInfoViewModel _characterInfoViewModel;
        private readonly IGameStateDataBuffer _gameStateDataBuffer;
        private readonly IPlayerAvatarIdService _playerAvatarIdService;
        
        private bool _isInited;

        public CharacterInfoPresenter(DebugWindow debugWindow, CharacterInfoModel characterInfoModel, CharacterInfoViewModel characterInfoViewModel, IGameStateDataBuffer gameStateDataBuffer, IPlayerAvatarIdService playerAvatarIdService)
        {
            _debugWindow = debugWindow;
            _characterInfoModel = characterInfoModel;
            _characterInfoViewModel = characterInfoViewModel;
            _gameStateDataBuffer = gameStateDataBuffer;
            _playerAvatarIdService = playerAvatarIdService;
            _debugWindow.SetPageState(DebugPageId.CharacterInfo, true);
            _isInited = false;
        }

        public void Tick()
        {
            // Ticks keep retrying until both a server record and stats for the avatar exist; once
            // the value is set, later changes to the stats are not picked up.
            if (_isInited)
            {
                return;
            }

            var gameStateServerRecord = _gameStateDataBuffer.GetLast();
            if (gameStateServerRecord == null)
            {
                return;
            }
            var id = _playerAvatarIdService.Get();
            // The avatar id from the service selects the entry in the world state's character
            // stats; a null entry means waiting for another tick.
            var stats = gameStateServerRecord.GameState.WorldState.CharacterStats[id];
            if (stats == null)
            {
                return;
            }
            _characterInfoModel.MaxHealth = (int)stats.MaxHealth;
            _characterInfoViewModel.UpdateModel(_characterInfoModel);
            
            _isInited = true;
        }

        public void Dispose()
        {
            _debugWindow.SetPageState(DebugPageId.CharacterInfo, false);
        }
    }
}
