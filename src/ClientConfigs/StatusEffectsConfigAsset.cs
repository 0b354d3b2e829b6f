/*
 * Maps each effect type to the sprite and colour used to show it, in a table keyed by effect type.
 * ShowStacksFrom is a plain number read by other code.
 */
using Aftermath.Client.GamePlay.Presentation.AvatarsPresentation;
using UnityEngine;

namespace Aftermath.ClientConfigs
{
    [CreateAssetMenu(fileName = "StatusEffectsConfig", menuName = "Configs/Status Effects Config")]
    public class StatusEffectsConfig : Table<EffectData, EffectTypes>
    {
        public int ShowStacksFrom = 2;

        /// <summary>
        /// Scans the rows in order and returns the first row whose key matches, or null when none
        /// does. Unlike Fetch, it never throws for a missing type.
        /// </summary>
        public EffectData GetEffectInfo(EffectTypes effectType)
        {
            for (int i = 0; i < _rows.Length; i++)
            {
                if(_rows[i].Key == effectType) return _rows[i];
            }

            return null;
        }
    }

    [System.Serializable]
    public sealed class EffectData : Row<EffectTypes>
    {
        public Sprite Sprite;
        public Color Color;
    }
}
