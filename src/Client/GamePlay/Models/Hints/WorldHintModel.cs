/*
 * Links a world hint to a target id, a target transform and a Vector3 offset.
 */
using UnityEngine;

namespace Aftermath.Client.GamePlay.Models.Hints
{
    public class WorldHintModel
    {
        public uint TargetId;
        public Transform Target;
        public Vector3 Offset;
    }
}
