namespace Aftermath.ClientConfigs
{
    using UnityEngine;

    /// <summary>
    /// Конфиги для подключения к сервису AppsFlyer
    /// </summary>
    [CreateAssetMenu(fileName = "AppsFlyerConfigs", menuName = "Configs/AppsFlyer Configs")]
    public sealed class AppsFlyerConfigs : ScriptableObject
    {
        /// <summary>
        /// Ключ разработчика
        /// </summary>
        public string DevKey;

        /// <summary>
        /// AppId для iOS App Store
        /// </summary>
        public string iOS_StoreId;
    }
}
