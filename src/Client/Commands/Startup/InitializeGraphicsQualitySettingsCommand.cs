/*
 * Copies the player's chosen graphics preset from the gameplay settings model into the graphics
 * quality database at startup, so the stored preset index matches the saved player setting.
 */
using Aftermath.Client.Core.Utilities;
using Aftermath.Client.Di;
using Aftermath.Client.GamePlay.Models;
using Aftermath.Client.Presentation.ViewModels.Windows;
using Aftermath.Client.Services.Application;
using Aftermath.IoC.Commands;
using UnityEngine;

namespace Aftermath.Client.Commands.Startup
{
    public sealed class InitializeGraphicsQualitySettingsCommand : ICommand
    {
        private readonly GameplaySettingsModel _gameplaySettingsModel;
        private readonly GraphicsQualityDb _graphicsQualityDb;

		public InitializeGraphicsQualitySettingsCommand(
            GameplaySettingsModel gameplaySettingsModel,
            GraphicsQualityDb graphicsQualityDb)
        {
            _gameplaySettingsModel = gameplaySettingsModel;
            _graphicsQualityDb = graphicsQualityDb;
        }

        public void Execute()
        {
            // The preset value is passed through unchanged, so both sides must use the same index
            // scheme.
            _graphicsQualityDb.QualityPresetIndex = _gameplaySettingsModel.CurrentGraphicsPreset;
        }
    }
}
