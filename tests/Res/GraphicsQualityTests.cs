/*
 * Builds a GraphicsQualityDb with a High and a Low preset in code. The tests check that changing
 * the preset index updates the active RenderingPipeline at once and saves the index to
 * PlayerPrefs. They also check that the quality-changed event is raised only when the preset
 * really changes.
 */
using Assets.Aftermath.Code.Graphics;
using UnityEngine;
using Xunit;

namespace Tests.Res
{
    [Collection("Engine")]
    public class GraphicsQualityTests
    {
        private static GraphicsQualityDb MakeDb()
        {
            var db = ScriptableObject.CreateInstance<GraphicsQualityDb>();
            // Presets point into these arrays by index. High uses entry 0 everywhere, while Low
            // takes textures entry 1 (textureSizeReduction 1) and shadows entry 1 (shadows off, on
            // the split shadow collection path).
            db.texturesQuality = new[] {new GraphicsQualityDb.TexturesQuality(), new GraphicsQualityDb.TexturesQuality {textureSizeReduction = 1}};
            db.shadersQuality = new[] {new GraphicsQualityDb.ShadersQuality()};
            db.shadowsQuality = new[]
            {
                new GraphicsQualityDb.ShadowsQuality(),
                new GraphicsQualityDb.ShadowsQuality {enabled = false, shadowsRenderingPath = RenderingPipeline.ShadowsRenderingPath.DeferredSplitShadowCollection},
            };
            db.reflectionsQuality = new[] {new GraphicsQualityDb.ReflectionsQuality()};
            db.presentationQuality = new[] {new GraphicsQualityDb.PresentationQuality()};
            db.qualityPresets = new[]
            {
                new GraphicsQualityDb.QualityPreset {name = "High"},
                new GraphicsQualityDb.QualityPreset {name = "Low", texturesQuality = 1, shadowsQuality = 1},
            };
            return db;
        }

        [Fact]
        public void ChangingThePresetReachesTheActiveRenderingPipeline()
        {
            // The index is kept in PlayerPrefs, so a value left over from another run would change
            // the starting preset.
            PlayerPrefs.DeleteKey("QualityPresetIndex");
            var db = MakeDb();
            var pipelineObject = new GameObject("Pipeline");
            var pipeline = pipelineObject.AddComponent<RenderingPipeline>();
            pipeline.GraphicsQualityDb = db;
            try
            {
                // Adding the component is enough to make it the active pipeline.
                Assert.Same(pipeline, RenderingPipeline.ActiveRenderingPipeline);
                Assert.Equal(0, pipeline.AppliedQualityPresetIndex);
                Assert.True(pipeline.ShadowsEnabled);

                // No frame runs between this line and the checks, so the pipeline must pick up the
                // change synchronously.
                db.QualityPresetIndex = 1;

                Assert.Equal(1, pipeline.AppliedQualityPresetIndex);
                Assert.False(pipeline.ShadowsEnabled);
                Assert.Equal(RenderingPipeline.ShadowsRenderingPath.DeferredSplitShadowCollection, pipeline.CurrentShadowsRenderingPath);
                Assert.Equal(1, pipeline.TextureSizeReduction);
                Assert.Equal(1, PlayerPrefs.GetInt("QualityPresetIndex"));
            }
            finally
            {
                Object.Destroy(pipelineObject);
                // Destroy takes effect at the end of a frame, so one frame is run to finish it
                // before the next test.
                EngineLoop.Frame();
                PlayerPrefs.DeleteKey("QualityPresetIndex");
            }
        }

        [Fact]
        public void SettingTheCurrentPresetAgainDoesNotReapply()
        {
            PlayerPrefs.DeleteKey("QualityPresetIndex");
            var db = MakeDb();
            int calls = 0;
            GraphicsQualityDb.QualityChangedHandler listener = () => calls++;
            // The event is static, so the listener is removed in finally, otherwise it would keep
            // counting in other tests.
            GraphicsQualityDb.OnQualityChanged += listener;
            try
            {
                // 0 is already the current preset and raises nothing. 7 is past the last preset
                // and lands on 1, raising the one event. 9 also lands on 1, so nothing changes and
                // nothing is raised.
                db.QualityPresetIndex = 0;
                db.QualityPresetIndex = 7;
                db.QualityPresetIndex = 9;

                Assert.Equal(1, calls);
                Assert.Equal(1, db.QualityPresetIndex);
            }
            finally
            {
                GraphicsQualityDb.OnQualityChanged -= listener;
                PlayerPrefs.DeleteKey("QualityPresetIndex");
            }
        }
    }
}
