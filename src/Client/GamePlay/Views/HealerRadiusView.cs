/*
 * Effect that forwards Play, Stop and IsPlaying to a child effect and passes a radius to its
 * circle component. Stop halts the child if it is playing; otherwise it deactivates the child's
 * object.
 */
using Aftermath.Client.Views.Effects;
using UnityEngine;

namespace Aftermath.Client.GamePlay.Views
{
    public class HealerRadiusView : Effect
    {
        [SerializeField] private Effect _childEffect;
        [SerializeField] private FX_Circle _fxCircle;

        public override bool IsPlaying => _childEffect.IsPlaying;

        public override void Play()
        {
            _childEffect.Play();
        }

        public override void Stop()
        {
            if(_childEffect.IsPlaying)
                _childEffect.Stop(); 
            else
                _childEffect.gameObject.SetActive(false);
        }

        public void SetSize(float radius)
        {
            _fxCircle.SetSize(radius);
        }
    }
}
