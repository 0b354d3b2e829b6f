namespace Aftermath.ClientConfigs.Avatar
{
    using Aftermath.Client.GamePlay.Presentation.AvatarsPresentation;
    using Aftermath.Client.Views.Effects;
    using System;
    using UnityEngine;

    /// <summary>
    /// Строка конфигурации эффектов анимации аватара.
    /// </summary>
    [Serializable]
    public sealed class AvatarEffectConfig : Row<EffectTypes>
    {
        /// <summary>
        /// Эффект для высокоуровневой графики.
        /// </summary>
        public Effect HighQ;

        /// <summary>
        /// Эффект для низкоуровневой графики.
        /// </summary>
        public Effect LowQ;
    }
}
