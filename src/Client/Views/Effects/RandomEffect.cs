/*
 * Composite effect that plays EffectsCount children picked at random without repeats when fewer
 * than all are wanted, and plays them all otherwise. Stop, Show and the rest are inherited, so
 * they still reach every child.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Aftermath.Client.Views.Effects
{
    public class RandomEffect : CompositeEffect
    {
        public int EffectsCount = 1;
        private readonly List<int> _effectsToSelect = new List<int>(10);

        public override void Play()
        {
            // Example: with 5 children and EffectsCount 2, indices 0–4 are pooled and two distinct
            // ones are drawn; a count of zero or less plays nothing.
            if (EffectsCount < ChildEffects.Count)
            {
                _effectsToSelect.Clear();
                for (var i = 0; i < ChildEffects.Count; i++)
                {
                    _effectsToSelect.Add(i);
                }

                for (var i = 0; i < EffectsCount; i++)
                {
                    var index = Random.Range(0, _effectsToSelect.Count);
                    ChildEffects[_effectsToSelect[index]].Play();
                    // Removing the drawn index keeps it from being picked twice.
                    _effectsToSelect.RemoveAt(index);
                }
            }
            else
            {
                base.Play();
            }
        }
    }
}
