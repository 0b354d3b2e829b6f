/*
 * A single call that starts loading the server config.
 */
namespace Aftermath.Client.Services.ServerConfigs {
    public interface IServerConfigProvider {
        void LoadServerConfig();
    }
}
