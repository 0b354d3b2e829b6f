// Stand-in for the Lunar console's LunarConsolePluginInternal.StringUtils (only the decoding of a
// native console message).
using System.Collections.Generic;
using System.Text;

namespace LunarConsolePluginInternal
{
    public static class StringUtils
    {
        /// <summary>
        /// Decodes "key1:value1\nkey2:value2" into a dictionary. Keys end at the first ':'; inside a
        /// value "\n" stands for a line break and "\\" for a backslash. Lines without ':' are
        /// skipped; a repeated key keeps its last value.
        /// </summary>
        public static IDictionary<string, string> DeserializeString(string text)
        {
            var data = new Dictionary<string, string>();
            if (string.IsNullOrEmpty(text))
            {
                return data;
            }

            foreach (var line in text.Split('\n'))
            {
                var colon = line.IndexOf(':');
                if (colon < 0)
                {
                    continue;
                }
                data[line.Substring(0, colon)] = Unescape(line.Substring(colon + 1));
            }
            return data;
        }

        private static string Unescape(string value)
        {
            if (value.IndexOf('\\') < 0)
            {
                return value;
            }

            var result = new StringBuilder(value.Length);
            for (var i = 0; i < value.Length; i++)
            {
                var c = value[i];
                if (c == '\\' && i + 1 < value.Length)
                {
                    var next = value[++i];
                    result.Append(next == 'n' ? '\n' : next);
                }
                else
                {
                    result.Append(c);
                }
            }
            return result.ToString();
        }
    }
}
