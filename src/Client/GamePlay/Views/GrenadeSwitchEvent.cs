/*
 * Marker state event type that adds no members to StateEvent.
 */
namespace Aftermath.Client.GamePlay.Views
{
    public sealed class GrenadeSwitchEvent : StateEvent
    {
    }
}
