/*
 * Downloads and uploads the tutorial storage string through the proto REST service, allowing at
 * most one request of each kind in flight. Each call stores its callbacks in multicast fields,
 * raises a busy flag and sends a request. The matching completion handler copies the callback it
 * will run, clears both callback fields and the flag, and then invokes the copy. Any response
 * without the expected success payload is reported through the timeout callback, whatever the real
 * cause.
 */
using System;
using Aftermath.Client.Core.Utilities;
using Aftermath.Client.Services.Network;

namespace Aftermath.Client.Services
{
    public class HintMetaStorageService : IHintMetaStorageService
    {
        private readonly IProtoRestService _metaService;

        private Action<string> _onDownloadSuccess;
        private Action _onDownloadTimeout;

        private Action _onUploadSuccess;
        private Action _onUploadTimeout;

        private bool _isDownloadingNow;
        private bool _isUploadingNow;

        public HintMetaStorageService(IProtoRestService metaService)
        {
            _metaService = metaService;
        }

        void IHintMetaStorageService.DownloadTutorialData(Action<string> onSuccess, Action timeout)
        {
            DownloadTutorialData(onSuccess, timeout);
        }

        private void DownloadTutorialData(Action<string> onSuccess, Action timeout)
        {
            // While a download is pending, a second call gets null at once instead of joining the
            // pending request. Null therefore means "busy", which is distinct from the empty
            // string that a finished download can return.
            if (_isDownloadingNow)
            {
                onSuccess.SafeInvoke(null);
                return;
            }

            // This point is reached only when nothing is pending, so after the reset in
            // DownloadCompleted these fields hold just this caller's delegates.
            _onDownloadSuccess += onSuccess;
            _onDownloadTimeout += timeout;
            _isDownloadingNow = true;

            var loadStorageRequest = new ClientToServer
            {
                Request = new RequestEnvelope
                {
                    GetTutorialStorage = new GetTutorialStorageRequest()
                }
            };

            // DownloadCompleted may run later. The busy flag stays set until it does, so every
            // call made in between takes the early-return path.
            _metaService.Request(loadStorageRequest, DownloadCompleted);
        }

        private void DownloadCompleted(ServerToClient response)
        {
            if (response.Response.Success != null && response.Response.Success.GetTutorialStorage != null)
            {
                // A success response with no Storage object yields an empty string, not null.
                var storageData = string.Empty;
                if (response.Response.Success.GetTutorialStorage.Storage != null)
                {
                    storageData = response.Response.Success.GetTutorialStorage.Storage.Data;
                }
                // The callback is copied and the state is reset before invoking it. A callback
                // that starts a new download therefore finds the service idle, and its new
                // registrations are not wiped afterwards.
                var tempAction = _onDownloadSuccess;
                _onDownloadSuccess = null;
                _onDownloadTimeout = null;
                _isDownloadingNow = false;

                tempAction.SafeInvoke(storageData);
            }
            else
            {
                var tempAction = _onDownloadTimeout;
                _onDownloadSuccess = null;
                _onDownloadTimeout = null;
                _isDownloadingNow = false;

                tempAction.SafeInvoke();
            }
        }

        void IHintMetaStorageService.UploadTutotorialData(string data, Action onSucces, Action timeout)
        {
            UploadTutorialData(data, onSucces, timeout);
        }

        private void UploadTutorialData(string data, Action onSuccess, Action timeout)
        {
            // This mirrors the download guard. An overlapping upload reports success immediately
            // and sends no request, so its data is not sent.
            if (_isUploadingNow)
            {
                onSuccess.SafeInvoke();
                return;
            }

            _onUploadSuccess += onSuccess;
            _onUploadTimeout += timeout;
            _isUploadingNow = true;

            var setStorageRequest = new ClientToServer
            {
                Request = new RequestEnvelope
                {
                    SetTutorialStorage = new SetTutorialStorageRequest
                    {
                        Storage = new TutorialStorage
                        {
                            Data = data
                        }
                    }
                }
            };

            _metaService.Request(setStorageRequest, UploadCompleted);
        }

        private void UploadCompleted(ServerToClient response)
        {
            // This uses the same copy-then-reset order as DownloadCompleted. Any response that
            // lacks a SetTutorialStorage success entry goes to the timeout callback.
            if (response.Response.Success != null && response.Response.Success.SetTutorialStorage != null)
            {
                var tempAction = _onUploadSuccess;
                _onUploadSuccess = null;
                _onUploadTimeout = null;
                _isUploadingNow = false;

                tempAction.SafeInvoke();
            }
            else
            {

                var tempAction = _onUploadTimeout;
                _onUploadSuccess = null;
                _onUploadTimeout = null;
                _isUploadingNow = false;

                tempAction.SafeInvoke();
            }
        }
    }
}
