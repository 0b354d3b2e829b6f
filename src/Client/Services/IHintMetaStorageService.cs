/*
 * Tutorial data download and upload as a string, each ending in a success or timeout callback.
 */
using System;

namespace Aftermath.Client.Services {
    public interface IHintMetaStorageService {
        void DownloadTutorialData(Action<string> onSuccess, Action timeout);
        void UploadTutotorialData(string data, Action onSucces, Action timeout);
    }
}
