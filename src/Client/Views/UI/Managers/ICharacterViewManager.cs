/*
 * Controls the character view: set its mounting point, play an animation, and reset the animator.
 */
using Aftermath.Client.Core.Presentation;
using UnityEngine;

namespace Aftermath.Client.Views.UI.Managers {
    public interface ICharacterViewManager {
        void SetMountigPoint(Transform mountingPoint);
        void PlayAnimation(CharacterAnimation animation);
        void ResetAnimator();
    }
}
