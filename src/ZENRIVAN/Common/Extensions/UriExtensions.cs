using System;

namespace ZENRIVAN.Common.Extensions
{
    public static class UriExtensions
    {
        /// <summary>
        /// Value of the named query parameter ("...?a=1&amp;b=2" gives "2" for "b"), unescaped;
        /// null when the query has no such parameter.
        /// </summary>
        public static string GetUrlParam(this Uri uri, string paramName)
        {
            var query = uri.Query;
            if (string.IsNullOrEmpty(query))
                return null;

            var pairs = query.TrimStart('?').Split('&');
            foreach (var pair in pairs)
            {
                if (pair.Length == 0)
                    continue;

                var delimiterIndex = pair.IndexOf('=');
                var name = delimiterIndex == -1 ? pair : pair.Substring(0, delimiterIndex);
                if (Uri.UnescapeDataString(name) != paramName)
                    continue;

                return delimiterIndex == -1 ? string.Empty : Uri.UnescapeDataString(pair.Substring(delimiterIndex + 1));
            }

            return null;
        }
    }
}
