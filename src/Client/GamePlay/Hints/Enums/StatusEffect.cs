/*
 * Status effects hints can react to; None is 0, so it is the default value.
 */
namespace Aftermath.Client.GamePlay.Hints.Enums
{
    public enum StatusEffect
    {
        None,
        Burning,
        Slowing
    }
}
