/*
 * Joystick modes. Dynamic is 0 here but 1 in the analytics JoystickType.
 */
namespace Aftermath.Client.GamePlay.Services
{
    public enum JoystickType
    {
        Dynamic,
        Static
    }
}
