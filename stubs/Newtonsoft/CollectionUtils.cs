// Stand-in for Newtonsoft.Json.Utilities.CollectionUtils.IndexOf, which the Newtonsoft.Json
// package holds internally only.
using System;
using System.Collections.Generic;

namespace Newtonsoft.Json.Utilities
{
    public static class CollectionUtils
    {
        /// <summary>
        /// Index of the first item that matches the predicate, or -1.
        /// </summary>
        public static int IndexOf<T>(IEnumerable<T> collection, Func<T, bool> predicate)
        {
            var index = 0;
            foreach (var item in collection)
            {
                if (predicate(item))
                {
                    return index;
                }
                index++;
            }
            return -1;
        }
    }
}
