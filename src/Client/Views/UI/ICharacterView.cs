/*
 * Character view with reparenting, animator reset and CharacterAnimation playback; LevelUp is the
 * sole animation value.
 */
using Aftermath.Client.Core.Presentation;
using UnityEngine;

namespace Aftermath.Client.Views.UI {
    public enum CharacterAnimation {
        LevelUp
    }

    public interface ICharacterView : IView {
        void SetParanet(Transform parentTransform);
        void PlayAnimation(CharacterAnimation animation);
        void ResetAnimator();
    }
}
