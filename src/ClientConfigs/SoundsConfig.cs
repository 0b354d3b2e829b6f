/*
 * Holds the FMOD bus paths, a default linear volume for each bus, three lobby music values and a
 * table of rows that map a sound id to an FMOD event reference. GetEventBySoundId finds a row
 * through the base table's Fetch and returns its event path.
 */
using UnityEngine;
using FMODUnity;

namespace Aftermath.ClientConfigs
{
    [CreateAssetMenu(fileName = "SoundsConfig", menuName = "Configs/Sounds config")]
    public sealed class SoundsConfig : Table<SoundInfo, string>
    {
        /// <summary>
        /// Bus paths follow FMOD's "bus:/" form. Child buses such as SFX/UI sit under SFX, which
        /// sits under the master bus.
        /// </summary>
        [Tooltip("This is the name of the global bus. Used to control ")]
        public string MasterBus = "bus:/";
        public string MusicBus = "bus:/Music";
        public string SfxBus = "bus:/SFX";
        public string SfxUiBus = "bus:/SFX/UI";
        public string SfxGameplayBus = "bus:/SFX/Gameplay";
        public string VoiceBus = "bus:/Voice";
        /// <summary>
        /// Linear gain coefficients for busses.
        /// </summary>
        [Range(0, 1)]
        public float MasterVolume = 1;
        [Range(0, 1)]
        public float MusicVolume = 1;
        [Range(0, 1)]
        public float SfxVolume = 1;
        [Range(0, 1)]
        public float SfxUiVolume = 1;
        [Range(0, 1)]
        public float SfxGameplayVolume = 1;
        [Range(0, 1)]
        public float VoiceVolume = 1;
        public float LobbyMusicMatchmakingLoop = 1;
        public float LobbyMusicMatchFound = 2;
        public float LobbyMusicMainLoop;

        /// <summary>
        /// Throws ArgumentException through Fetch when no row has this id, so callers get no null
        /// event back.
        /// </summary>
        public string GetEventBySoundId(string soundId)
        {
            return Fetch(soundId).Event;
        }
    }

    [System.Serializable]
    public class SoundInfo : Row<string>
    {
        [EventRef]
        public string Event;
    }
}
