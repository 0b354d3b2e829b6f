/*
 * Resets the shared hint storage data to a new record carrying the configured current version,
 * serializes it and uploads it through the hint storage service. If the upload succeeds and the
 * session has played at least the configured number of matches, hints are turned off in the
 * gameplay settings. A timeout leaves the settings as they were.
 */
using Aftermath.Client.GamePlay.Hints;
using Aftermath.Client.GamePlay.Models;
using Aftermath.Client.Interfaces;
using Aftermath.Client.Models;
using Aftermath.Client.Services;
using Aftermath.ClientConfigs.Hints;
using Aftermath.IoC.Commands;

namespace Aftermath.Client.Commands.Startup
{
	public class AdaptHintConfigOnStartCommand : ICommand
	{
		private StorageHintData _storageHintData;
		
		private readonly IHintMetaStorageService _hintMetaStorageService;
		private readonly IConverter<string, StorageHintData> _serializer;
		private readonly HintsConfig _hintsConfig;
		private readonly SessionModel _sessionModel;
		private readonly GameplaySettingsModel _settings;

		public AdaptHintConfigOnStartCommand(StorageHintData storageHintData,
			IHintMetaStorageService hintMetaStorageService, IConverter<string, StorageHintData> serializer,
			HintsConfig hintsConfig, SessionModel sessionModel, GameplaySettingsModel settings)
		{
			_storageHintData = storageHintData;
			_hintMetaStorageService = hintMetaStorageService;
			_serializer = serializer;
			_hintsConfig = hintsConfig;
			_settings = settings;
			_sessionModel = sessionModel;
		}
	
		public void Execute()
		{
			// The shared instance is given a new record in which only Version is set, and the
			// upload below serializes that shared instance after this call.
			_storageHintData.Copy(new StorageHintData { Version = _hintsConfig.CurrentStorageVersion });
			var serialized = _serializer.Convert(_storageHintData);
			_hintMetaStorageService.UploadTutotorialData(serialized, OnUploadSuccess, OnUploadTimeout);
		}

		private void OnUploadSuccess()
		{
			// For example, with a threshold of 10, a player with 10 or more played games has hints
			// turned off, while one with 9 keeps the current setting.
			if (_sessionModel.PlayedGames >= _hintsConfig.PlayedMatchToDisableForOldPlayers)
			{
				_settings.SetHintsEnabled(false);
			}
		}

		private void OnUploadTimeout()
		{
		}
	}
}
