/*
 * Map object kinds are numbered from 1, so a zero value names no kind.
 */
namespace Aftermath.Common.ConfigParams.Map {
    public enum MapObjectType {
        SpawnPoint = 1,
        StaticCircleCollider = 2,
        StaticBoxCollider = 3,
        ExplosiveBarrel = 4,
        Beacon = 5,
        AmmoPowerUp = 6,
        InvisibilitySpot = 7
    }
}
