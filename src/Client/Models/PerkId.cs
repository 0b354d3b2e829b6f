/*
 * Identifiers of the available perks.
 */
namespace Aftermath.Client.Models
{
    public enum PerkId
    {
        Burning,
        Charging,
        PreciseAiming,
        Powershot,
        Shrapnel,
        Slowing
    }
}
