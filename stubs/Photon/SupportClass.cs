// Stand-in for Photon's ExitGames.Client.Photon.SupportClass (only DictionaryToString, used for logs).
using System.Collections;
using System.Text;

namespace ExitGames.Client.Photon
{
    public static class SupportClass
    {
        /// <summary>
        /// Writes "{key=value, ...}"; with includeTypes each key and value is followed by its type
        /// name in parentheses. Nested dictionaries are written the same way.
        /// </summary>
        public static string DictionaryToString(IDictionary dictionary, bool includeTypes)
        {
            if (dictionary == null)
            {
                return "null";
            }

            var text = new StringBuilder("{");
            var first = true;
            foreach (DictionaryEntry entry in dictionary)
            {
                if (!first)
                {
                    text.Append(", ");
                }
                first = false;
                text.Append(ValueToString(entry.Key, includeTypes));
                text.Append('=');
                text.Append(ValueToString(entry.Value, includeTypes));
            }
            return text.Append('}').ToString();
        }

        private static string ValueToString(object value, bool includeTypes)
        {
            if (value == null)
            {
                return "null";
            }

            string text;
            var nested = value as IDictionary;
            if (nested != null)
            {
                text = DictionaryToString(nested, includeTypes);
            }
            else if (value is byte[] bytes)
            {
                text = "byte[" + bytes.Length + "]";
            }
            else
            {
                text = value.ToString();
            }

            return includeTypes ? text + "(" + value.GetType().Name + ")" : text;
        }
    }
}
