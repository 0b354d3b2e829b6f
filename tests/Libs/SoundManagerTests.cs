/*
 * Builds sound tables in memory and drives SoundManager against the FMOD Studio runtime, then
 * checks the result through FMOD's own instance lists rather than through the manager. Music has
 * to start playing, take a parameter value, and be released on stop. A different track has to
 * replace the running one, while the same track keeps its instance. Bus volumes must read back
 * what was set, and an unknown sound id must throw.
 */
using System;
using System.Reflection;
using Aftermath.Client.Services;
using Aftermath.ClientConfigs;
using FMOD.Studio;
using FMODUnity;
using UnityEngine;
using Xunit;

namespace Tests.Libs
{
    public class SoundManagerTests
    {
        /// <summary>
        /// Arguments come in id and event-path pairs, so a trailing unpaired argument is dropped by
        /// the integer division: three strings give one row.
        /// </summary>
        private static SoundsConfig Config(params string[] idsAndEvents)
        {
            var config = ScriptableObject.CreateInstance<SoundsConfig>();
            var rows = new SoundInfo[idsAndEvents.Length / 2];
            for (var i = 0; i < rows.Length; i++)
            {
                rows[i] = new SoundInfo { Key = idsAndEvents[2 * i], Event = idsAndEvents[2 * i + 1] };
            }
            // Rows go straight into the base Table's private _rows field; if that field were
            // renamed, GetField would return null and SetValue would throw a
            // NullReferenceException.
            typeof(Table<SoundInfo, string>).GetField("_rows", BindingFlags.Instance | BindingFlags.NonPublic)
                .SetValue(config, rows);
            return config;
        }

        /// <summary>
        /// Each test uses its own event paths, so one test's live instances never appear in
        /// another's counts.
        /// </summary>
        private static EventInstance[] Instances(string path)
        {
            EventInstance[] instances;
            RuntimeManager.GetEventDescription(path).getInstanceList(out instances);
            return instances;
        }

        [Fact]
        public void PlayMusicStartsTheTrackAndStopMusicReleasesIt()
        {
            var manager = new SoundManager(Config("Theme", "event:/Tests/PlayStop/Theme"));

            manager.PlayMusic("Theme", false);
            manager.SetMusicParameter("Intensity", 0.5f);

            var playing = Instances("event:/Tests/PlayStop/Theme");
            Assert.Single(playing);
            PLAYBACK_STATE state;
            playing[0].getPlaybackState(out state);
            Assert.Equal(PLAYBACK_STATE.PLAYING, state);
            float value, finalValue;
            playing[0].getParameterValue("Intensity", out value, out finalValue);
            Assert.Equal(0.5f, value);

            manager.StopMusic(false);

            Assert.Empty(Instances("event:/Tests/PlayStop/Theme"));
            // The handle kept from before the stop is no longer valid, which shows the instance
            // was released and not just paused.
            Assert.False(playing[0].isValid());
        }

        [Fact]
        public void ANewTrackReplacesTheOldOneAndTheSameTrackKeepsPlaying()
        {
            var manager = new SoundManager(Config("Lobby", "event:/Tests/Switch/Lobby", "Match", "event:/Tests/Switch/Match"));

            manager.PlayMusic("Lobby", true);
            var lobby = Instances("event:/Tests/Switch/Lobby");
            manager.PlayMusic("Lobby", true);
            // An equal array means the repeated call kept the very same instance handle instead of
            // starting a new one.
            Assert.Equal(lobby, Instances("event:/Tests/Switch/Lobby"));

            manager.PlayMusic("Match", true);

            Assert.Empty(Instances("event:/Tests/Switch/Lobby"));
            Assert.Single(Instances("event:/Tests/Switch/Match"));
        }

        [Fact]
        public void BusVolumesKeepWhatIsSetAndAnUnknownSoundIdThrows()
        {
            ISoundManager manager = new SoundManager(Config("Click", "event:/Tests/Ui/Click"));
            var sound = (SoundManager) manager;

            sound.UiSfxVolume = 0.25f;
            Assert.Equal(0.25f, sound.UiSfxVolume);

            manager.PlaySound("Click");
            Assert.Throws<ArgumentException>(() => manager.PlaySound("NoSuchSound"));
        }
    }
}
