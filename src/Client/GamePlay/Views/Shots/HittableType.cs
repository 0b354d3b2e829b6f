/*
 * Kinds of things a shot can hit.
 */
namespace Aftermath.Client.GamePlay.Views.Shots
{
    public enum HittableType
    {
        Character,
        Barrel,
        StaticGeometry,
        TankShield
    }
}
