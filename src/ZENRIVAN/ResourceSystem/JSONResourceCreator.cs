/*
 * Deserializes raw bytes as UTF-8 JSON into TResourceType using the given Newtonsoft settings.
 */
using System.Text;
using Newtonsoft.Json;
using ZENRIVAN.ResourceSystem.ResourceProviders.ExternalResourceProvider.Infrastructure;

namespace ZENRIVAN.ResourceSystem
{
    public class JSONResourceCreator<TResourceType> : IResourceCreator
    {
        public JSONResourceCreator(JsonSerializerSettings jsonSerializerSettings)
        {
            _jsonSerializerSettings = jsonSerializerSettings;
        }

        public object Create(byte[] data)
        {
            string json = Encoding.UTF8.GetString(data);
            // Drops anything before the first '{', such as a leading byte-order mark; text with no
            // '{', or that starts with one, is passed unchanged.
            var indexOf = json.IndexOf("{");
            if(indexOf > 0)
                json = json.Substring(indexOf);

            return JsonConvert.DeserializeObject<TResourceType>(json, _jsonSerializerSettings);
        }

        private readonly JsonSerializerSettings _jsonSerializerSettings;
    }
}
