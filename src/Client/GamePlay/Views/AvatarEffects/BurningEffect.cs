/*
 * Groups several effects that are mounted onto an avatar's body. SetTarget moves each effect onto
 * the mounting point named at the same index of _mountingPoints. Play and Stop drive all of the
 * effects, and Stop also moves them back under this object.
 */
using System.Collections.Generic;
using Aftermath.Client.Views.Effects;
using UnityEngine;

namespace Aftermath.Client.GamePlay.Views.AvatarEffects
{
    public class BurningEffect : Effect
    {
        [SerializeField] private List<Effect> _effects;
        [SerializeField] private List<string> _mountingPoints;

        private bool _isPlaying;

        private AvatarView _target;

        public override bool IsPlaying
        {
            get { return _isPlaying; }
        }

        public override void Play()
        {
            for (int i = 0; i < _effects.Count; i++)
            {
                _effects[i].Play();
            }

            _isPlaying = true;
        }

        public override void Stop()
        {
            for (int i = 0; i < _effects.Count; i++)
            {
                _effects[i].Stop();
                _effects[i].transform.SetParent(transform);
            }

            _target = null;
            _isPlaying = false;
        }

        public void SetTarget(AvatarView avatarView)
        {
            // Reattaching is skipped when the avatar is the same one. Stop clears the target, so
            // the next SetTarget for that avatar mounts the effects again.
            if (_target != avatarView)
            {
                _target = avatarView;
                for (int i = 0; i < _effects.Count; i++)
                {
                    // _mountingPoints needs at least as many entries as _effects. Only the local
                    // position is reset; rotation is left as it is.
                    var mountingPoint = avatarView.CharacterView.MountingPointsProvider.Get(_mountingPoints[i]);
                    var effect = _effects[i];
                    effect.transform.SetParent(mountingPoint);
                    effect.transform.localPosition = Vector3.zero;
                }
            }
        }
    }
}
