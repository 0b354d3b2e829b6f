/*
 * Effect exposing a settable Unity LayerMask for its collisions.
 */
using UnityEngine;

namespace Aftermath.Client.Views.Effects {
    public interface ICollidableEffect {
        LayerMask CollisionMask { get; set; }
    }
}
