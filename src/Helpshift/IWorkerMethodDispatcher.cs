/*
 * Dispatches an API call resolved from a method id, an API name and an argument array.
 */
namespace Helpshift {
    public interface IWorkerMethodDispatcher {
        void resolveAndCallApi(string methodIdentifier, string api, object[] args);
    }
}
