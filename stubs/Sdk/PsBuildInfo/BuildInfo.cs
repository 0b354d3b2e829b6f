// Stand-in for the build-info package's PS.BuildInfo.Infrastructure.BuildInfo: the branch, build
// number and commit a build was made from, read from the "BuildInfo" text resource (JSON).
using System;
using UnityEngine;

namespace PS.BuildInfo.Infrastructure
{
    [Serializable]
    public class BuildInfo
    {
        public const string ResourcePath = "BuildInfo";

        public string BranchName;
        public long BuildNumber;
        public string Commit;

        /// <summary>
        /// Null when the build carries no build-info resource.
        /// </summary>
        public static BuildInfo Load()
        {
            var asset = Resources.Load<TextAsset>(ResourcePath);
            if (asset == null || string.IsNullOrEmpty(asset.text))
            {
                return null;
            }
            return JsonUtility.FromJson<BuildInfo>(asset.text);
        }
    }
}
