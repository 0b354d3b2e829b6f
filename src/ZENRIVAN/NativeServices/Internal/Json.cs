using Newtonsoft.Json;

namespace ZENRIVAN.NativeServices.Internal
{
    /// <summary>
    /// JSON text of plain data (dictionaries, lists, strings, numbers) for the native side.
    /// </summary>
    public static class Json
    {
        public static string Serialize(object obj, bool prettyPrint)
        {
            return JsonConvert.SerializeObject(obj, prettyPrint ? Formatting.Indented : Formatting.None);
        }

        public static T Deserialize<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}
