// Stand-in for the build-info library's PS.BuildInfo.Infrastructure.BuildInfo (the branch, build
// number and commit a build was made from). The build writes them to buildinfo.json beside the
// program; a run without that file has no build info.
using System;
using System.IO;
using System.Text.Json;

namespace PS.BuildInfo.Infrastructure
{
    public sealed class BuildInfo
    {
        private const string FileName = "buildinfo.json";

        public string BranchName { get; set; }
        public long BuildNumber { get; set; }
        public string Commit { get; set; }

        /// <summary>
        /// Null when the program holds no build info.
        /// </summary>
        public static BuildInfo Load()
        {
            var path = Path.Combine(AppContext.BaseDirectory, FileName);
            if (!File.Exists(path))
            {
                return null;
            }

            return JsonSerializer.Deserialize<BuildInfo>(File.ReadAllText(path));
        }
    }
}
