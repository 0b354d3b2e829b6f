/*
 * Contract with paired calls that start and end watching a connection.
 */
namespace Aftermath.Client.Services.Network {
    public interface IConnectionWatcher {
        void StartWatch();
        void EndWatch();
    }
}
