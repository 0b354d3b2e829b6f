/*
 * Loads build information once, at construction, and exposes it read-only for the repository's
 * lifetime.
 */
using PS.BuildInfo.Infrastructure;

namespace Aftermath.Client.Services.Repositories
{
    public sealed class BuildInfoRepository : IBuildInfoRepository
    {
        public BuildInfoRepository()
        {
            BuildInfo = PS.BuildInfo.Infrastructure.BuildInfo.Load();
        }

        public BuildInfo BuildInfo
        {
            get;
            private set;
        }
    }
}
