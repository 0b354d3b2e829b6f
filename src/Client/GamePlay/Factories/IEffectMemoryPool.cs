/*
 * Pool that reports which effect type it holds.
 */
using Aftermath.Client.GamePlay.Presentation.AvatarsPresentation;

namespace Aftermath.Client.GamePlay.Factories
{
    public interface IEffectMemoryPool
    {
        EffectTypes EffectType { get; }
    }
}
