/*
 * Holds the list of active status effects. The list starts empty, not null.
 */
using System.Collections.Generic;
using Aftermath.Client.GamePlay.Models;

namespace Aftermath.Client.Models
{
    public sealed class StatusEffectsModel
    {
        public List<EffectInfo> Effects;
        public StatusEffectsModel()
        {
            Effects = new List<EffectInfo>();
        }
    }
}
