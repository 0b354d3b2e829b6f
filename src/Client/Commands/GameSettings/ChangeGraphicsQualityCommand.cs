/*
 * Applies a graphics quality preset index. The index is stored in the quality database, applied to
 * the gameplay settings model, and then announced through the changed action with the same
 * parameter object.
 */
using Aftermath.Client.Di;
using Aftermath.Client.GamePlay.Models;
using Aftermath.Client.Signals.GameSettings;
using Aftermath.IoC.Commands;

namespace Aftermath.Client.Commands.GameSettings
{
    public sealed class ChangeGraphicsQualityCommand : ICommand<ValueReferenceParam<int>>
    {
        private readonly GameplaySettingsModel _gameplaySettingsModel;
        private readonly GraphicsQualityDb _graphicsQualityDb;
        private readonly IOnGraphicsQualityChangedAction _onGraphicsQualityChangedAction;

        public ChangeGraphicsQualityCommand(
            IOnGraphicsQualityChangedAction onGraphicsQualityChangedAction,
            GraphicsQualityDb graphicsQualityDb,
            GameplaySettingsModel gameplaySettingsModel)
        {
            _onGraphicsQualityChangedAction = onGraphicsQualityChangedAction;
            _graphicsQualityDb = graphicsQualityDb;
            _gameplaySettingsModel = gameplaySettingsModel;
        }
        
        public void Execute(ValueReferenceParam<int> preset)
        {
            // Both stores receive the same raw value. The database is written before the model,
            // and the model before listeners hear of the change.
            _graphicsQualityDb.QualityPresetIndex = preset.Value;
            _gameplaySettingsModel.SetQualityPreset(preset.Value);
            
            _onGraphicsQualityChangedAction.Dispatch(preset);
        }
    }
}
