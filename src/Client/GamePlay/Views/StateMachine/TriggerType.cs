/*
 * Flags for when a state trigger fires; each bit is separate, so OnEnter|OnExit is 5.
 */
using System;

namespace Aftermath.Client.GamePlay.Views.StateMachine
{
    [Flags]
    public enum TriggerType
    {
        OnEnter  = 0b0001,
        OnUpdate = 0b0010,
        OnExit   = 0b0100
    }
}
