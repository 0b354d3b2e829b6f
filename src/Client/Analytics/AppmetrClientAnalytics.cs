/*
 * Sends client analytics to AppMetr: each Track method builds a dictionary of named values and
 * records it as an event, an attached property or an identity. The constructor configures the SDK,
 * starts the session and forwards application pause changes until Dispose unsubscribes. Tutorial
 * tracking also keeps a per-slide state in PlayerPrefs that BattleStartDataFiller reads back.
 */
using System;
using System.Collections.Generic;
using Aftermath.Client.Core.Utilities;
using Appmetr.Unity;
using UnityEngine;

namespace Aftermath.Client.Analytics
{
    public sealed class AppmetrClientAnalytics : IClientAnalytics, IDisposable
    {
        private readonly IApplicationStatesProcessor _applicationStatesProcessor;

        public AppmetrClientAnalytics(IApplicationStatesProcessor applicationStatesProcessor, string appToken)
        {
            _applicationStatesProcessor = applicationStatesProcessor;
            // The subscription is held until Dispose removes it.
            applicationStatesProcessor.OnApplicationPaused += OnApplicationPaused;
            
            AppMetr.Setup(appToken);
            AppMetr.AttachProperties();
            AppMetr.TrackSession();
        }

        private void OnApplicationPaused(bool pause)
        {
            AppMetr.OnPause(pause);
        }

        public void TrackClientId(string id)
        {
            AppMetr.Identify(id);
            AppMetr.Flush();
        }

        public void Dispose()
        {
            if (_applicationStatesProcessor != null)
                _applicationStatesProcessor.OnApplicationPaused -= OnApplicationPaused;
        }

        public void TrackBattleFinishTechnical(GameplayTechnicalStatistics data)
        {
            var eventData = new Dictionary<string, object>
            {
                {"ping_max", data.MaxPossiblePing},
                {"ping_avg", data.AvrgPossiblePing},
                {"fps_min", data.MinFps},
                {"fps_avrg", data.AvrgFps},
                {"connection_type", data.ConnectionType},
                {"in_traffic", data.InTraffic},
                {"out_traffic", data.OutTraffic},
                {"lead_time_max", data.MaxLeadTime},
                {"lead_time_avrg", data.AvrgLeadTime},
                {"input_queue_max", data.MaxInputQueueSize},
                {"input_queue_avrg", data.AvrgInputQueueSize},
                {"interpolation_buffer_max", data.MaxInterpolationBufferSize},
                {"interpolation_buffer_avrg", data.AvrgInterpolationBufferSize},
                {"end_type", data.GameEndType},
                {"tick_time_max", data.MaxSimulationTickTime},
                {"tick_time_avrg", data.AvrgSimulationTickTime},
                {"skipped_ticks", data.SkippedTicksCount},
                {"max_skipped_ticks_in_row", data.MaxSkippedTicksInRow},
                {"controls_start", data.ControlsStart},
                {"controls_end",data.ControlsEnd},
                {"controls_change",data.ControlsChange},
                { "ticks_skipped_50", data.Percentile50Skipped},
                { "ticks_skipped_80", data.Percentile80Skipped},
                { "ticks_skipped_95", data.Percentile95Skipped}
            };
            // Adds fps_percentile_10 through fps_percentile_100 in steps of 5: nineteen keys read
            // from FpsPercentile indices 0 to 18. The loop stops by percentile, not by list
            // length, so the list must hold at least nineteen entries, as GetStatistics builds
            // when it has fps samples.
            var nextPercentile = 10;
            for (int i = 0; nextPercentile <= 100; i++)
            {
                eventData.Add($"fps_percentile_{nextPercentile}", data.FpsPercentile[i]);
                nextPercentile+=5;
            }

            AppMetr.TrackEvent("player_battle_finish_technical", eventData);
            AppMetr.Flush();
        }

        public void TrackMatchmaker(MatchmakerSteps step, int time)
        {
            // The step name itself is the key, so each matchmaker event carries a single timing
            // under that step's name.
            var data = new Dictionary<string, object>(){{step.ToString(), time}};
            AppMetr.TrackEvent("matchmaker", data);
            AppMetr.Flush();
        }

        /// <summary>
        /// Per slide, the PlayerPrefs value is -1 when never stored, otherwise 1 or 0 from
        /// isLookSelf. The tutorial event goes out only for slides never stored. A stored 1 is
        /// final, while a stored 0 is rewritten on each call, so it becomes 1 once a call passes
        /// isLookSelf true. Save runs only if something was written.
        /// </summary>
        public void TrackTutorialPages(string source, HashSet<string> names, bool isLookSelf)
        {
            var needSave = false;
            foreach (var id in names)
            {
                var prefsKey = $"TutorialSlide_{id}";
                var seenStatus = PlayerPrefs.GetInt(prefsKey, -1);
                if (seenStatus ==-1)
                {
                    var data = new Dictionary<string, object>{{ "source", source},{"name", id}};
                    AppMetr.TrackEvent("tutorial", data);    
                }

                if (seenStatus == 1)
                {
                    //уже смотрели данное обучение из данного источника
                    continue;
                }

                PlayerPrefs.SetInt(prefsKey, isLookSelf ? 1 : 0);
                needSave = true;
            }

            if (needSave)
                PlayerPrefs.Save();
        }
        
        public void TrackTutorialPage(string source, string name, bool isLookSelf)
        {
            TrackTutorialPages(source, new HashSet<string>{name}, isLookSelf);
        }

        public void HardFlushEvents()
        {
            AppMetr.Flush();
        }

        public void TrackOpenFacebookPage()
        {
            AppMetr.TrackEvent("click_facebook_button");
        }
        
        /// <summary>
        /// Sent as an attached property under rating_current, not as an event.
        /// </summary>
        public void TrackCurrentPlayerRaiting(int rankPoints)
        {
            var default_params = new Dictionary<string, object>() { { "rating_current", rankPoints } };
            AppMetr.AttachProperties(default_params);
            AppMetr.Flush();
        }

        /// <summary>
        /// Both equipment dictionaries are merged flat into the event next to game_id and tutorial;
        /// their spawn_ and inventory_ key prefixes keep them apart, since Dictionary.Add throws on
        /// a repeated key.
        /// </summary>
        public void TrackBattleStart(AnalyticBattleStartData analyticBattleStartData)
        {
            var eventData = new Dictionary<string, object>
            {
                { "game_id", analyticBattleStartData.GameId },
                { "tutorial", analyticBattleStartData.SeenTutorialsPages }
            };
            foreach (var kv in analyticBattleStartData.SpawnEquipment)
            {
                eventData.Add(kv.Key, kv.Value);
            }
            foreach (var kv in analyticBattleStartData.InventoryEquipments)
            {
                eventData.Add(kv.Key, kv.Value);
            }
            // Unlike most events here, battle_start is not flushed right after tracking.
            AppMetr.TrackEvent("battle_start", eventData);
        }

        public void TrackLeagueWindow(int myRankSeen, int globalRankSeen)
        {
            var eventData = new Dictionary<string, object>
            {
                { "my_rank", myRankSeen },
                {"global_rank", globalRankSeen}
            };
            AppMetr.TrackEvent("ui/leaderboard", eventData);
        }

        public void TrackError(string type, string name, string source)
        {
            var eventData = new Dictionary<string, object>()
            {
                {"type", type},
                {"name", name},
                {"source", source}
            };
            AppMetr.TrackEvent("errors", eventData);
            AppMetr.Flush();
        }

        /// <summary>
        /// As in TrackMatchmaker, the step name is the key and the milliseconds since the previous
        /// step are its value.
        /// </summary>
        void IClientAnalytics.TrackAppStartFunnel(AppStartStep step, long elapsedMilliseconds)
        {
            var eventData = new Dictionary<string, object>
            {
                { step.ToString(), elapsedMilliseconds },
            };
            AppMetr.TrackEvent("technical_app_start", eventData);
            AppMetr.Flush();
        }
    }
}
