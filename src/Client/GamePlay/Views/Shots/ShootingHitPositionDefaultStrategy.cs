/*
 * Hit placement for barrels, characters and static geometry: the effect goes exactly at the
 * collision point with identity rotation, ignoring the normal.
 */
using UnityEngine;

namespace Aftermath.Client.GamePlay.Views.Shots
{
    public class ShootingHitPositionDefaultStrategy : IShootingHitPositionStrategy
    {
        public void GetPosition(Vector3 collisionPosition, Vector3 normal, Vector3 hittableViewPosition, out Vector3 finalPosition, out Quaternion rotation)
        {
            rotation = Quaternion.identity;
            finalPosition = collisionPosition;
        }
    }
}
