/*
 * One input sample: move and rotate vectors, button state, and a grenade cancel flag.
 */
using Aftermath.Common.Input;
using UnityEngine;

namespace Aftermath.Client.Models
{
    public sealed class InputData
    {
        public Vector2 MoveDirection;
        public Vector2 RotateDirection;
        public Buttons Buttons;
        public bool IsGrenadeCanceled;
    }
}
