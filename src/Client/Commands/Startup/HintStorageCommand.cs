/*
 * Syncs the shared hint storage data with the remote hint store, in one direction per call. If
 * WasInMatch is set, the data is serialized and uploaded and the flag is cleared. Otherwise the
 * remote data is downloaded: an empty result dispatches the hint-storage-empty signal, and a
 * non-empty one is copied into the shared data. The upload callbacks and the download timeout
 * callback have empty bodies.
 */
using Aftermath.Client.GamePlay.Hints;
using Aftermath.Client.Interfaces;
using Aftermath.Client.Services;
using Aftermath.Client.Signals;
using Aftermath.IoC.Commands;

namespace Aftermath.Client.Commands.Startup
{
	public class HintStorageCommand : ICommand
	{
		private StorageHintData _storageHintData;
		
		private readonly IHintMetaStorageService _hintMetaStorageService;
		private readonly IConverter<StorageHintData, string> _deserializer;
		private readonly IConverter<string, StorageHintData> _serializer;
		private readonly IHintStorageIsEmptyAction _hintStorageIsEmptyAction;

		public HintStorageCommand(StorageHintData storageHintData,
			IHintMetaStorageService hintMetaStorageService, IConverter<StorageHintData, string> deserializer,
			IConverter<string, StorageHintData> serializer, IHintStorageIsEmptyAction hintStorageIsEmptyAction)
		{
			_storageHintData = storageHintData;
			_hintMetaStorageService = hintMetaStorageService;
			_serializer = serializer;
			_deserializer = deserializer;
			_hintStorageIsEmptyAction = hintStorageIsEmptyAction;
		}
	
		public void Execute()
		{
			if (_storageHintData.WasInMatch)
			{
				var serialized = _serializer.Convert(_storageHintData);
				_hintMetaStorageService.UploadTutotorialData(serialized, OnUploadSuccess, OnUploadTimeout);
				// The flag is cleared right after the upload request, before any callback runs, so
				// a timed-out upload is not repeated; the next call downloads instead.
				_storageHintData.WasInMatch = false;
			}
			else
			{
				_hintMetaStorageService.DownloadTutorialData(OnDownloadSuccess, OnDownloadTimeout);
			}
		}

		private static void OnUploadSuccess()
		{
		}

		private static void OnUploadTimeout()
		{
		}

		private void OnDownloadSuccess(string result)
		{
			// The conversion runs before the empty check, so the deserializer also gets empty or
			// null strings; in that case its result is not used.
			var model = _deserializer.Convert(result);
			// Emptiness is tested on the raw string, not on the converted model.
			if (string.IsNullOrEmpty(result))
			{
				_hintStorageIsEmptyAction.Dispatch();
			}
			else
			{
				_storageHintData.Copy(model);
			}
		}

		private static void OnDownloadTimeout()
		{
		}
    }
}
