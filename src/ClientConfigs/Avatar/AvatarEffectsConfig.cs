/*
 * Maps each effect type to a pair of effects, one for high-quality and one for low-quality
 * graphics, through the Table lookup.
 */
namespace Aftermath.ClientConfigs.Avatar
{
    using Aftermath.Client.GamePlay.Presentation.AvatarsPresentation;
    using Aftermath.Client.Views.Effects;
    using UnityEngine;

    /// <summary>
    /// Конфигурация эффектов анимации аватара.
    /// </summary>
    [CreateAssetMenu(fileName = "AvatarEffectsConfig", menuName = "Configs/Avatar/Avatar Effects Config")]
    public class AvatarEffectsConfig : Table<AvatarEffectConfig, EffectTypes>
    {
        #region methods

        public Effect GetHighQEffect(EffectTypes effectType)
        {
            // The result of Fetch is used without a null check, so every effect type passed in
            // needs a row.
            return Fetch(effectType).HighQ;
        }

        public Effect GetLowQEffect(EffectTypes effectType)
        {
            return Fetch(effectType).LowQ;
        }

         #endregion
    }
}
