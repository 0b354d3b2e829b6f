/*
 * Turns raw resource bytes into a LocalizationTable by decoding them as UTF-8 and deserializing
 * the JSON with Newtonsoft. LocalizationService passes an instance to the language provider as its
 * table parser.
 */
using Newtonsoft.Json;
using ZENRIVAN.Common.Localization;
using ZENRIVAN.ResourceSystem.ResourceProviders.ExternalResourceProvider.Infrastructure;
using System.Text;

namespace Aftermath.Client.Services.Localization
{
    public class LocalizationTableCreator : IResourceCreator
    {
        public LocalizationTableCreator()
        {
        }

        public object Create(byte[] data)
        {
            var dataString = Encoding.UTF8.GetString(data);
            var result = JsonConvert.DeserializeObject<LocalizationTable>(dataString);
            return result;
        }
    }
}
