/*
 * Effect that plays by activating its own game object and stops by deactivating it; its playing
 * state is the object's own active flag.
 */
using UnityEngine;

namespace Aftermath.Client.Views.Effects
{
    public sealed class GameObjectActiveEffect : Effect
    {
        public override bool IsPlaying => gameObject.activeSelf;

        public override void Play()
        {
            gameObject.SetActive(true);
        }

        public override void Stop()
        {
            gameObject.SetActive(false);
        }
    }
}
