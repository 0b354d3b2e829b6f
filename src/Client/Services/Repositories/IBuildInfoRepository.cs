/*
 * Read-only access to one BuildInfo object.
 */
namespace Aftermath.Client.Services.Repositories {
    public interface IBuildInfoRepository {
        PS.BuildInfo.Infrastructure.BuildInfo BuildInfo { get; }
    }
}
