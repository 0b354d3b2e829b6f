/*
 * Table that maps an equipment part id to the path of its prefab.
 */
namespace Aftermath.ClientConfigs
{
    using System;
    using UnityEngine;

    /// <summary>
    /// Конфигурация контекстных элементов экипировки игрока.
    /// </summary>
    [CreateAssetMenu(fileName = "CharacterEquipmentPartsConfig", menuName = "Configs/Character equipment parts config")]
    public sealed class CharacterEquipmentPartsConfig : Table<CharacterEquipmentPartInfo, string>
    {
        #region methods

        public string GetPrefabPath(string partId)
        {
            // An unknown part id returns null instead of a path, so callers check the result
            // before loading.
            var info = TryFetch(partId);

            return info != null ? info.PrefabPath : null;
        }
        #endregion methods
    }

    /// <summary>
    /// Информация о контекстном элементе экипировки игрока.
    /// </summary>
    [Serializable]
    public class CharacterEquipmentPartInfo : Row<string>
    {
        /// <summary>
        /// The path is stored as entered; nothing here checks that it points to an existing prefab.
        /// </summary>
        public string PrefabPath;
    }
}
