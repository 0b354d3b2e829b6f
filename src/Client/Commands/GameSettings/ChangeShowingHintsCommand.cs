/*
 * Stores whether gameplay hints are shown in the gameplay settings model. Unlike the other
 * settings commands here, it dispatches no changed action afterwards, so nothing is notified of
 * the change.
 */
using Aftermath.Client.Di;
using Aftermath.Client.GamePlay.Models;
using Aftermath.IoC.Commands;

namespace Aftermath.Client.Commands.GameSettings
{
    public class ChangeShowingHintsCommand : ICommand<ValueReferenceParam<bool>>
    {
        private readonly GameplaySettingsModel _gameplaySettingsModel;

        public ChangeShowingHintsCommand(GameplaySettingsModel gameplaySettingsModel)
        {
            _gameplaySettingsModel = gameplaySettingsModel;
        }
        
        public void Execute(ValueReferenceParam<bool> isEnabled)
        {
            _gameplaySettingsModel.SetHintsEnabled(isEnabled.Value);
        }
    }
}
