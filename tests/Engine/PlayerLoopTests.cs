/*
 * Drives the static engine loop frame by frame to test three behaviours. The first is
 * AsyncProcessor coroutines resuming after TimeManager updates. The second is coroutines stopping
 * when their host object is deactivated. The third is TextChangingTracker raising its event once
 * per frame of edits. With FixedStep set to 0.1 before each test, frame n runs at time n × 0.1,
 * which the expected frame numbers and times are worked from.
 */
using System.Collections;
using System.Collections.Generic;
using Aftermath.Client.Core.Utilities;
using Aftermath.Client.Views.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Engine
{
    // The engine stand-in is one static world, so these tests run one at a time.
    [Collection("Engine")]
    public class PlayerLoopTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so the loop is reset before every one.
        /// </summary>
        public PlayerLoopTests()
        {
            EngineLoop.Reset();
            EngineLoop.FixedStep = 0.1f;
        }

        [Fact]
        public void CoroutineThroughAsyncProcessorWaitsFramesAndSecondsAfterTimeManagerUpdates()
        {
            var host = new GameObject("Services");
            var time = host.AddComponent<TimeManager>();
            IAsyncProcessor processor = host.AddComponent<AsyncProcessor>();
            var log = new List<string>();

            IEnumerator Routine()
            {
                log.Add("start f" + Time.frameCount);
                yield return null;
                log.Add("after null f" + Time.frameCount + " dt" + time.DeltaTime.ToString("0.0"));
                yield return null;
                log.Add("after null f" + Time.frameCount);
                yield return new WaitForSeconds(0.25f);
                log.Add("after 0.25s f" + Time.frameCount + " rt" + time.RealTimeSinceStartup.ToString("0.0"));
            }

            Assert.NotNull(processor.StartCoroutine(Routine()));
            EngineLoop.RunFrames(6);

            // The 0.25 s wait begins at frame 2 (time 0.2) and needs time 0.45. Frame 4 (0.4)
            // falls short, so the routine resumes at frame 5 (0.5).
            Assert.Equal(new[]
            {
                "start f0",
                "after null f1 dt0.1",
                "after null f2",
                "after 0.25s f5 rt0.5"
            }, log);
        }

        [Fact]
        public void AsyncProcessorOnInactiveObjectStartsNothingAndDeactivationStopsRunningCoroutines()
        {
            var host = new GameObject("Services");
            IAsyncProcessor processor = host.AddComponent<AsyncProcessor>();
            int steps = 0;

            IEnumerator Count()
            {
                while (true)
                {
                    steps++;
                    yield return null;
                }
            }

            processor.StartCoroutine(Count());
            EngineLoop.RunFrames(2);
            host.SetActive(false);
            EngineLoop.RunFrames(2);
            host.SetActive(true);
            EngineLoop.RunFrames(2);

            // The first step runs inside StartCoroutine and two frames add two more, for 3.
            // Deactivation stops the coroutine for good, so reactivating adds nothing.
            Assert.Equal(3, steps);
            host.SetActive(false);
            // On an inactive object StartCoroutine returns null and starts nothing.
            Assert.Null(processor.StartCoroutine(Count()));
        }

        [Fact]
        public void TextChangingTrackerRaisesOncePerFrameOfEditsAndNotForEditsWhileDisabled()
        {
            var go = new GameObject("NameInput");
            go.SetActive(false);
            var tracker = go.AddComponent<TextChangingTracker>();
            var field = go.GetComponent<InputField>();
            int raised = 0;
            // The event is given listeners while the object is still inactive, before any edit can
            // be seen.
            tracker.OnTextChanged = new UnityEngine.Events.UnityEvent();
            tracker.OnTextChanged.AddListener(() => raised++);
            go.SetActive(true);

            field.text = "a";
            field.text = "ab";
            EngineLoop.Frame();
            // Two edits in one frame raise the event once.
            Assert.Equal(1, raised);

            EngineLoop.Frame();
            Assert.Equal(1, raised);

            go.SetActive(false);
            field.text = "typed while hidden";
            go.SetActive(true);
            EngineLoop.RunFrames(2);
            // Edits made while disabled are never reported, even across frames after re-enabling.
            Assert.Equal(1, raised);

            field.text = "again";
            EngineLoop.Frame();
            Assert.Equal(2, raised);
        }
    }
}
