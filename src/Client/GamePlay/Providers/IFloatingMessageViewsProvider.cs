/*
 * Hands out a floating message for a gameplay event type, mounted at the given transform.
 */
using Aftermath.Client.GamePlay.Views.FloatingMessages;
using Aftermath.Common.WorldState.FloatingMessages;
using UnityEngine;

namespace Aftermath.Client.GamePlay.Providers
{
    public interface IFloatingMessageViewsProvider
    {
        IFloatingMessage GetView(GameplayEventType type, Transform mountingPoint);
    }
}
