/*
 * Hit placement for tank shields: the effect goes at the hit object's own position, and the
 * collision point is discarded.
 */
using UnityEngine;

namespace Aftermath.Client.GamePlay.Views.Shots
{
    public class ShootingHitCenterPositionStrategy : IShootingHitPositionStrategy
    {
        public void GetPosition(Vector3 collisionPosition, Vector3 normal, Vector3 hittableViewPosition, out Vector3 finalPosition, out Quaternion rotation)
        {
            // The effect's forward axis is turned to point along the surface normal at the hit.
            rotation = Quaternion.LookRotation(normal);
            finalPosition = hittableViewPosition;
        }
    }
}
