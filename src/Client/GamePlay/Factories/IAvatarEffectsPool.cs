/*
 * Pools avatar effects by type: Spawn takes an effect out, and Despawn returns it under the same
 * type.
 */
using UnityEngine;
using Aftermath.Client.Views.Effects;
using Aftermath.Client.GamePlay.Presentation.AvatarsPresentation;

namespace Aftermath.Client.GamePlay.Factories
{
    public interface IAvatarEffectsPool
    {
        Effect Spawn(EffectTypes type);
        void Despawn(EffectTypes type, Effect item);
    }
}
