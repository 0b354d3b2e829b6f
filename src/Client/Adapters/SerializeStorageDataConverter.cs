using Aftermath.Client.GamePlay.Hints;
using Aftermath.Client.Interfaces;
using Newtonsoft.Json;

namespace Aftermath.Client.Adapters
{
    /// <summary>
    /// Конвертор сериализации хитнов
    /// </summary>
    public class SerializeStorageDataConverter : IConverter<string, StorageHintData>
    {
        /// <summary>
        /// Конструктор конвертера
        /// </summary>
        public SerializeStorageDataConverter()
        {
        }

        /// <summary>
        /// Метод конвертации 
        /// </summary>
        /// <param name="storage">Десериализованное представление хинтов</param>
        /// <returns>Сериализованное представление хинтов</returns>
        public string Convert(StorageHintData storage)
        {
            // The result is plain JSON; DeserializeStorageDataConverter is used to read it back.
            return JsonConvert.SerializeObject(storage);
        }
    }
}
