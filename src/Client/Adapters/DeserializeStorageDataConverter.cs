using Aftermath.Client.GamePlay.Hints;
using Aftermath.Client.Interfaces;
using Newtonsoft.Json;

namespace Aftermath.Client.Adapters
{
    /// <summary>
    /// Конвертер десериализации хинтов
    /// </summary>
    public class DeserializeStorageDataConverter : IConverter<StorageHintData, string>
    {
        /// <summary>
        /// Конструктор конвертера
        /// </summary>
        public DeserializeStorageDataConverter()
        {
        }

        /// <summary>
        /// Метод конвертации
        /// </summary>
        /// <param name="data">Сериализованное представление хинтов</param>
        /// <returns>Десериализованное представление хинтов</returns>
        public StorageHintData Convert(string data)
        {
            // Newtonsoft returns null for JSON text that is only "null"; callers get that null as
            // the result.
            return JsonConvert.DeserializeObject<StorageHintData>(data);
        }
    }
}
