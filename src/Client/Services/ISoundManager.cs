/*
 * Audio contract: per-channel volume properties, sounds and one-shot events that can optionally be
 * placed at a world position, and music with fade control and parameters.
 */
using UnityEngine;

namespace Aftermath.Client.Services {
    public interface ISoundManager {
        float MasterVolume { get; set; }
        float MusicVolume { get; set; }
        float SfxVolume { get; set; }
        float UiSfxVolume { get; set; }
        float GameplaySfxVolume { get; set; }
        float VoiceVolume { get; set; }
        void PlaySound(string soundId);
        void PlaySound(string soundId, Vector3 position);
        void PlayOneShotEvent(string eventId);
        void PlayOneShotEvent(string eventId, Vector3 position);
        void PlayMusic(string soundId, bool releaseFadeout = false);
        /// <summary>
        /// Unlike PlayMusic, the fade flag here has no default, so callers must pass it.
        /// </summary>
        void StopMusic(bool releaseFadeout);        
        void SetMusicParameter(string param, float value);
    }

}
