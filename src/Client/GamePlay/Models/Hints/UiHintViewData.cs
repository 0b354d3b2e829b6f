/*
 * Carries placement data for a UI hint: position, anchor range, parent transform and animation
 * objects.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Aftermath.Client.GamePlay.Models.Hints
{
    public class UiHintViewData
    {
        public Vector2 Position;
        public Vector2 AnchorMin;
        public Vector2 AnchorMax;
        public Transform Parent;
        public List<GameObject> Animations;
    }
}
