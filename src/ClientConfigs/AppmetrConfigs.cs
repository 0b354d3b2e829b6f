/*
 * Token table keyed by string id, holding a mobile token and a server token per row.
 */
namespace Aftermath.ClientConfigs
{
    using System;
    using UnityEngine;

    [CreateAssetMenu(fileName = "AppmetrTokens", menuName = "Configs/Appmetr Tokens")]
    public class AppmetrTokens : Table<AppmetrToken, string>
    {
        public string GetMobileToken (string id)
        {
            // If no row is found, both getters return null rather than a token.
            var info = this.TryFetch(id);

            return info != null ? info.MobileToken : null;
        }

        public string GetServerToken(string id)
        {
            var info = this.TryFetch(id);

            return info != null ? info.ServerToken : null;
        }
    }

    [Serializable]
    public class AppmetrToken : Row<string>
    {
        public string MobileToken;
        public string ServerToken;
    }

}
