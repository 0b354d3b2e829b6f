/*
 * Contract to start the application and to restart it.
 */
namespace Aftermath.Client.Services.Application {
    public interface IApplicationService {
        void Start();
        void Restart();
    }
}
