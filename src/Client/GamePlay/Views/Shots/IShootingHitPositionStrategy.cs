/*
 * Turns a collision point, surface normal and hit view position into the final effect position and
 * rotation, returned through out parameters.
 */
using UnityEngine;

namespace Aftermath.Client.GamePlay.Views.Shots
{
    public interface IShootingHitPositionStrategy
    {
        void GetPosition(
            Vector3 collisionPosition,
            Vector3 normal,
            Vector3 hittableViewPosition,
            
            out Vector3 finalPosition,
            out Quaternion rotation
        );
    }
}
