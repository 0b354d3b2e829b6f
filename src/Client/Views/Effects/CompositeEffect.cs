/*
 * Effect that forwards Play, Stop, Show, Hide and SetParams to its child effects and reports
 * playing while any child plays. ForEach walks nested composites depth first and runs the action
 * on each composite of the requested type; plain children are never passed to it. When
 * _isStopEffects is set, LateUpdate hides the whole group as soon as any child reports that it
 * cannot play. It marks the group as force-stopped and shows it again once every child can play.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Aftermath.Client.Views.Effects
{
    public class CompositeEffect : Effect
    {
        [Tooltip("Stop effects if the effect or children can't play")]
        [SerializeField] private bool _isStopEffects;
        /// <summary>
        /// True while this group is hidden by the LateUpdate check and waiting to be shown again.
        /// </summary>
        private bool _wasForceStopped;

        public List<Effect> ChildEffects = new List<Effect>();

        public bool IsStopEffects
        {
            get { return _isStopEffects; }
            set { _isStopEffects = value; }
        }

        public void ForEach<TEffect>(Action<TEffect> action) where TEffect : class
        {
            if (this is TEffect self)
            {
                action.Invoke(self);
            }

            for (var i = 0; i < ChildEffects.Count; i++)
            {
                // Only composites are recursed into; a child that is not a CompositeEffect is
                // skipped even if it matches TEffect.
                var composite = ChildEffects[i] as CompositeEffect;
                if (composite != null)
                {
                    composite.ForEach(action);
                }
            }
        }

        public override bool IsPlaying
        {
            get
            {
                // With no children this is false.
                for (int i = 0; i < ChildEffects.Count; i++)
                {
                    if (ChildEffects[i].IsPlaying)
                        return true;
                }
                return false;
            }
        }


        public override void Play()
        {
            for (var i = 0; i < ChildEffects.Count; i++)
                ChildEffects[i].Play();
        }

        public override void Stop()
        {
            for (var i = 0; i < ChildEffects.Count; i++)
            {
                ChildEffects[i].Stop();
                // The flag is cleared only inside the loop, so with no children Stop leaves it as
                // it was.
                _wasForceStopped = false;
            }
        }

        public override void Show()
        {
            // Show plays the children before showing them, mirroring Hide, which stops before
            // hiding.
            Play();
            for (var i = 0; i < ChildEffects.Count; i++)
            {
                ChildEffects[i].Show();
            }
        }

        public override void Hide()
        {
            Stop();
            for (var i = 0; i < ChildEffects.Count; i++)
            {
                ChildEffects[i].Hide();
            }
        }

        public override void SetParams(params object[] args)
        {
            for (var i = 0; i < ChildEffects.Count; i++)
            {
                ChildEffects[i].SetParams(args);
            }
        }

        protected void LateUpdate()
        {
            // The check runs while playing, or while the children are hidden by this check,
            // so the automatic re-Show below can fire once all children can play again.
            if (!_isStopEffects || (!IsPlaying && !_wasForceStopped))
            {
                return;
            }

            for (var i = 0; i < ChildEffects.Count; i++)
            {
                if (!ChildEffects[i].IsCanPlaying)
                {
                    // The flag is set after Hide because Hide calls Stop, which clears it; setting
                    // it first would be undone.
                    Hide();
                    _wasForceStopped = true;
                    return;
                }
            }

            if (_wasForceStopped)
            {
                // Show replays every child, then the flag is cleared so the group is not shown
                // again each frame.
                Show();
                _wasForceStopped = false;
            }
        }

    }
}
