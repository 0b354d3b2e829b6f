/*
 * Collision layers as bit flags; None is 0.
 */
using System;

namespace Aftermath.Common.Physics {
    [Flags]
    public enum CollisionLayer {
        None = 0,
        Character = 1 << 0,
        ExplosiveBarrel = 1 << 1
    }
}
