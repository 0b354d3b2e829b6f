/*
 * Writes a localization manifest and English and German tables into a temporary streaming-assets
 * folder, then points the application's data paths there. Each test launches a LocalizationService
 * against those files, and Dispose puts the old paths back and deletes the folder. The service
 * loads asynchronously, so Launch and the language switch pump engine frames through EnginePump
 * until a callback reports success or failure.
 */
using System;
using System.IO;
using System.Reflection;
using Aftermath.Client.Services;
using Aftermath.Client.Services.Localization;
using Aftermath.ClientConfigs;
using Newtonsoft.Json;
using UnityEngine;
using Xunit;
using ZENRIVAN.Common.Localization;
using ZENRIVAN.Common.Responses;
using ZENRIVAN.ResourceSystem;
using ZENRIVAN.ResourceSystem.Common;
using ZENRIVAN.ResourceSystem.DefaultImplementations;
using ZENRIVAN.ResourceSystem.Extensions.LanguageProvider;
using ZENRIVAN.ResourceSystem.ResourceProviders.ExternalResourceProvider;

namespace Tests.Res
{
    [Collection("Engine")]
    public class LocalizationTests : IDisposable
    {
        /// <summary>
        /// A new folder per test instance means tests never read each other's files.
        /// </summary>
        private readonly string _root = Path.Combine(Path.GetTempPath(), "res-loc-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Captured when the instance is created so that Dispose can restore them.
        /// </summary>
        private readonly string _oldStreamingAssets = Application.streamingAssetsPath;
        private readonly string _oldPersistentData = Application.persistentDataPath;

        public LocalizationTests()
        {
            var streamingAssets = Path.Combine(_root, "StreamingAssets");
            // Each table's file name ends with the version code the manifest gives for that
            // language: e1 for en, d1 for de.
            Write(streamingAssets, "customloadablecontents/localizationManifest.hashCode=m1",
                "{\"en\":{\"language\":\"en\",\"versionCode\":\"e1\"},\"de\":{\"language\":\"de\",\"versionCode\":\"d1\"}}");
            Write(streamingAssets, "languages/en.hashCode=e1", "{\"menu.play\":\"Play\",\"menu.quit\":\"Quit\",\"menu.score\":\"Score: {0}\"}");
            // The German table has no menu.quit entry, which the fallback check relies on.
            Write(streamingAssets, "languages/de.hashCode=d1", "{\"menu.play\":\"Spielen\",\"menu.score\":\"Punkte: {0}\"}");
            // Persistent data goes to its own folder under the same root, so cleanup removes it
            // too.
            Application.SetDataPaths(Path.Combine(_root, "PersistentData"), streamingAssets);
        }

        public void Dispose()
        {
            Application.SetDataPaths(_oldPersistentData, _oldStreamingAssets);
            if (Directory.Exists(_root))
                Directory.Delete(_root, true);
        }

        private static void Write(string folder, string relativePath, string text)
        {
            var path = Path.Combine(folder, relativePath);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
        }

        /// <summary>
        /// The config keeps its settings in private fields, so they are set by reflection. Only en
        /// and de count as supported.
        /// </summary>
        private static LocalizationConfig MakeConfig(string defaultLanguage, string forceLanguage)
        {
            var config = ScriptableObject.CreateInstance<LocalizationConfig>();
            var flags = BindingFlags.Instance | BindingFlags.NonPublic;
            typeof(LocalizationConfig).GetField("_defaultLanguage", flags).SetValue(config, defaultLanguage);
            typeof(LocalizationConfig).GetField("_forceLanguage", flags).SetValue(config, forceLanguage);
            typeof(LocalizationConfig).GetField("_supportedLanguages", flags).SetValue(config, new[] {"en", "de"});
            return config;
        }

        private static bool Launch(LocalizationService service)
        {
            bool? result = null;
            // Either callback sets result, and pumping stops once one has run. If neither runs,
            // the timeout fails the test.
            service.Launch(() => result = true, () => result = false);
            Assert.True(EnginePump.Until(() => result.HasValue), "launch did not finish");
            return result.Value;
        }

        [Fact]
        public void LaunchedServiceAnswersInTheChosenLanguageAndFallsBackToTheDefault()
        {
            // The forced language de wins over the default en.
            var service = new LocalizationService(MakeConfig("en", "de"));
            try
            {
                Assert.True(Launch(service));
                Assert.Equal(SystemState.Running, service.State);
                Assert.Equal("de", service.Language);

                Assert.Equal("Spielen", service.GetString("menu.play"));
                // The argument fills the {0} slot of the German format string.
                Assert.Equal("Punkte: 7", service.GetString("menu.score", 7));
                // Missing from the German table: the English one answers.
                Assert.Equal("Quit", service.GetString("menu.quit"));
                // A key found in neither table comes back wrapped in brackets.
                Assert.Equal("[menu.none]", service.GetString("menu.none"));
            }
            finally
            {
                service.Dispose();
            }
        }

        [Fact]
        public void SwitchingLanguageLoadsTheOtherTable()
        {
            var service = new LocalizationService(MakeConfig("en", "de"));
            try
            {
                Assert.True(Launch(service));

                bool? switched = null;
                service.SetLanguage("en", () => switched = true, () => switched = false);
                Assert.True(EnginePump.Until(() => switched.HasValue));
                Assert.True(switched.Value);
                Assert.Equal("en", service.Language);
                Assert.Equal("Play", service.GetString("menu.play"));

                bool? unsupported = null;
                service.SetLanguage("fr", () => unsupported = true, () => unsupported = false);
                // Checked without pumping, so an unsupported language must fail before SetLanguage
                // returns. Assert.False on a nullable also fails if neither callback ran.
                Assert.False(unsupported);
                Assert.Equal("en", service.Language);
            }
            finally
            {
                service.Dispose();
            }
        }

        [Fact]
        public void LaunchFailsWhenNoManifestIsShipped()
        {
            // The manifest is removed before the service exists, so launching finds none.
            File.Delete(Path.Combine(_root, "StreamingAssets", "customloadablecontents", "localizationManifest.hashCode=m1"));
            var service = new LocalizationService(MakeConfig("en", "de"));
            try
            {
                Assert.False(Launch(service));
                Assert.Equal(SystemState.Stopped, service.State);
                // A service that failed to launch still answers, returning the key in brackets.
                Assert.Equal("[menu.play]", service.GetString("menu.play"));
            }
            finally
            {
                service.Dispose();
            }
        }
    }
}
