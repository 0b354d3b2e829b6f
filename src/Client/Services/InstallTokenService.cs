/*
 * Keeps the install token in memory, loading it lazily from BackupStorage and writing it back only
 * when persistence is requested. Null and empty are folded together: Set turns an empty string
 * into null, and Get turns a missing value into an empty string.
 */
using Aftermath.Common.Utils;
using PS.Auth;

namespace Aftermath.Client.Services
{
    public sealed class InstallTokenService : IInstallTokenService, IProvider<string>
    {
        public const string LocalStorageInstallToken = "installToken";

        private string _installToken;

        string IProvider<string>.Get()
        {
            // When storage has no value, the next check stores the empty string in the field.
            // Later calls then skip the storage read until Set puts null back.
            if (_installToken == null)
            {
                _installToken = BackupStorage.GetString(LocalStorageInstallToken);
            }

            if (_installToken == null)
            {
                _installToken = string.Empty;
            }

            return _installToken;
        }

        void IInstallTokenService.Set(string installToken, bool persistent)
        {
            if (installToken == string.Empty)
            {
                installToken = null;
            }

            _installToken = installToken;

            if (!persistent)
            {
                return;
            }

            // Persisting an empty token writes null here, because of the conversion at the top of
            // the method.
            BackupStorage.SetString(LocalStorageInstallToken, _installToken);
        }
    }
}
