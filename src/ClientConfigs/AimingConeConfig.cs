namespace Aftermath.ClientConfigs
{
    using System;
    using UnityEngine;

    /// <summary>
    /// Содержит пару описаний цветовыха схем для отображения конуса наведения (видимая часть конуса и точка с информацией о точности выстрела).
    /// </summary>
    [CreateAssetMenu(fileName = "AimingConeConfig", menuName = "Configs/Aiming Cone Config")]
    public sealed class AimingConeConfig : ScriptableObject
    {
        [Serializable]
        public class ColorScheme
        {
            /// <summary>
            /// Цвет маркера захвата цели
            /// </summary>
            public Color LightColor;
            /// <summary>
            /// Цвет лазера
            /// </summary>
            public Color LaserColor;
            /// <summary>
            /// Цвет граней конуса
            /// </summary>
            public Color LineColor;
            public Color AccuracyColor;
        }

        [SerializeField]
        private ColorScheme _defaultColorScheme;
        [SerializeField]
        private ColorScheme _realoadingColorScheme;
        [SerializeField]
        private ColorScheme _targetTrackingColorScheme;
        [SerializeField]
        private ColorScheme _targetTrackingAndReloadingColorScheme;

        /// <summary>
        /// Получить описание цветовых схем конуса наведения в зависимости от флагов.
        /// </summary>
        /// <param name="reloading">Флаг перезарядки.</param>
        /// <param name="targetTracking">Флаг слежения за целью.</param>
        /// <returns>Описание цветовой схемы</returns>
        public ColorScheme GetColorScheme(bool reloading, bool targetTracking)
        {
            // Tracking takes priority in the choice; reloading then picks between the two schemes
            // in each branch.
            if (targetTracking)
            {
                return reloading ? _targetTrackingAndReloadingColorScheme : _targetTrackingColorScheme;
            }

            return reloading ? _realoadingColorScheme : _defaultColorScheme;
        }
    }
}
