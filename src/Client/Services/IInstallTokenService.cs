/*
 * Provides an install token through Get and sets it, optionally persistently.
 */
using Aftermath.Common.Utils;

namespace Aftermath.Client.Services {
    public interface IInstallTokenService : IProvider<string> {
        void Set(string token, bool persistent);
    }
}
