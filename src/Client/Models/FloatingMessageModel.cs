/*
 * Carries the gameplay event type of one floating message.
 */
using System;
using Aftermath.Common.WorldState.FloatingMessages;

namespace Aftermath.Client.Models
{
    public sealed class FloatingMessageModel
    {
        public GameplayEventType Type;
    }
}
