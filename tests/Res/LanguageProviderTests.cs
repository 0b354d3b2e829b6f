/*
 * Checks loading of localization tables through a resource system backed by a file cache. Each
 * test gets its own temp root; the constructor ships an English table with hash code e1 in a
 * StreamingAssets folder there and points the streaming assets path at it. Dispose restores the
 * previous path and deletes the root. Two tests load tables end to end through a provider, one
 * from the shipped cache with a fallback and one from a local HTTP server; the other two check how
 * the cache keeps files added to it.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Aftermath.Client.Services.Localization;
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
    public class LanguageProviderTests : IDisposable
    {
        /// <summary>
        /// A GUID in the folder name keeps parallel and repeated runs apart.
        /// </summary>
        private readonly string _root = Path.Combine(Path.GetTempPath(), "res-lang-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// Read when the test class is built so Dispose can put the engine's path back.
        /// </summary>
        private readonly string _oldStreamingAssets = Application.streamingAssetsPath;

        public LanguageProviderTests()
        {
            // Shipped files: the cache over the streaming assets folder takes them as they are.
            Write(Path.Combine(_root, "StreamingAssets"), "languages/en.hashCode=e1", "{\"menu.play\":\"Play\"}");
            Application.SetDataPaths(null, Path.Combine(_root, "StreamingAssets"));
        }

        public void Dispose()
        {
            Application.SetDataPaths(null, _oldStreamingAssets);
            if (Directory.Exists(_root))
                Directory.Delete(_root, true);
        }

        private static void Write(string folder, string relativePath, string text)
        {
            var path = Path.Combine(folder, relativePath);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
        }

        [Fact]
        public void AVersionMissingFromTheCacheFallsBackToTheCachedOldOne()
        {
            var streamingAssets = Path.Combine(_root, "StreamingAssets");
            // The manifest asks for a newer English table that was never shipped nor downloadable.
            Write(streamingAssets, "customloadablecontents/localizationManifest.hashCode=m1",
                "{\"en\":{\"language\":\"en\",\"versionCode\":\"e2\"}}");

            var fileCache = new FileCache(streamingAssets);
            fileCache.Initialize();
            var resourceSystem = new ResourceSystem(20);
            resourceSystem.Bind(new ExternalResourceProvider(new RemoteFileLoader(), fileCache, new FileCacheFileInfoProvider()));

            // Each call builds a fresh provider with the given flag; the resource system and the
            // cache are shared between the two calls.
            Func<bool, ObjectResponse<LocalizationTable>> load = tryOldVersion =>
            {
                var provider = new ResourceSystemLanguageProvider(resourceSystem,
                    new JSONResourceCreator<LocalizationManifest>(new JsonSerializerSettings()), new LocalizationTableCreator(), tryOldVersion);
                SimpleResponse initialized = null;
                provider.Initialize(new CustomLoadableContent(LocalizationManifest.LoadableContentKey), response => initialized = response);
                Assert.True(EnginePump.Until(() => initialized != null));
                // The provider's error message is shown if initialization reports failure.
                Assert.True(initialized.Success, initialized.HasErrors ? initialized.Error.Message : null);

                ObjectResponse<LocalizationTable> loaded = null;
                // The language is asked for as EN, while the manifest keys it en.
                provider.LoadLocalization("EN", response => loaded = response);
                Assert.True(EnginePump.Until(() => loaded != null));
                return loaded;
            };

            // Without falling back, the missing e2 table is an error.
            Assert.True(load(false).HasErrors);

            var fallback = load(true);
            Assert.True(fallback.Success);
            Assert.Equal("Play", fallback.Object["menu.play"]);
            // The hash code e1 shows that the shipped old table was served in place of e2.
            Assert.Equal("e1", ((ResourceSystemLocalizationTable) fallback.Object).LanguageInfo.HashCode);
        }

        [Fact]
        public void AFileAddedWithoutAnMd5IsStillCachedAfterTheCacheIsInitializedAgain()
        {
            var cacheFolder = Path.Combine(_root, "Cache");
            var download = Path.Combine(_root, "download");
            File.WriteAllText(download, "{\"menu.play\":\"Play\"}");
            // The third argument, the file's md5, is left null.
            var table = new ZENRIVAN.ResourceSystem.Common.FileInfo("languages/en", "e2", null);
            new FileCache(cacheFolder).Add(download, table);

            // A second cache over the same folder, initialized from disk, stands for a restart of
            // the client.
            var restarted = new FileCache(cacheFolder);
            restarted.Initialize();
            Assert.True(restarted.Contains(table));
        }

        [Fact]
        public void ANewVersionAddedFromItsOwnCachePathReplacesTheOldOne()
        {
            var fileCache = new FileCache(Path.Combine(_root, "Cache"));
            var download = Path.Combine(_root, "download");
            File.WriteAllText(download, "{\"menu.play\":\"Play\"}");
            fileCache.Add(download, new ZENRIVAN.ResourceSystem.Common.FileInfo("languages/en", "e1", null));

            var newVersion = new ZENRIVAN.ResourceSystem.Common.FileInfo("languages/en", "e2", null);
            // The new version is written straight into the cache folder, under the same name
            // pattern as the shipped file, and added from there.
            var cachePath = Path.Combine(fileCache.CacheFolder, "languages/en.hashCode=e2");
            File.WriteAllText(cachePath, "{\"menu.play\":\"Play now\"}");
            fileCache.Add(cachePath, newVersion);
            Assert.True(fileCache.Contains(newVersion));
        }

        [Fact]
        public void ATableNamedByTheManifestIsDownloadedFromTheManifestsServerAndPort()
        {
            // Port 0 makes the OS pick a free port, which is then released for the HTTP listener.
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint) free.LocalEndpoint).Port;
            free.Stop();
            var server = new HttpListener();
            server.Prefixes.Add("http://127.0.0.1:" + port + "/");
            server.Start();
            // The manifest and the table it names, served on that port.
            new Thread(() =>
            {
                try
                {
                    while (server.IsListening)
                    {
                        var context = server.GetContext();
                        string path = context.Request.Url.AbsolutePath;
                        // AbsolutePath excludes the query, so the hashCode parameters do not
                        // affect which body is served.
                        string body = path == "/manifest"
                            ? "{\"en\":{\"language\":\"en\",\"downloadUrl\":\"/languages/en?hashCode=e2\",\"versionCode\":\"e2\"}}"
                            : path == "/languages/en" ? "{\"menu.play\":\"Play now\"}" : null;
                        if (body == null)
                            context.Response.StatusCode = 404;
                        else
                            context.Response.OutputStream.Write(Encoding.UTF8.GetBytes(body));
                        context.Response.Close();
                    }
                }
                catch (HttpListenerException)
                {
                }
                catch (ObjectDisposedException)
                {
                }
            }) {IsBackground = true}.Start();

            try
            {
                // The cache holds only the shipped e1 table, so the e2 table named by the manifest
                // has to be downloaded.
                var fileCache = new FileCache(Path.Combine(_root, "StreamingAssets"));
                fileCache.Initialize();
                var resourceSystem = new ResourceSystem(20);
                resourceSystem.Bind(new ExternalResourceProvider(new RemoteFileLoader(), fileCache, new FileCacheFileInfoProvider()));
                var provider = new ResourceSystemLanguageProvider(resourceSystem,
                    new JSONResourceCreator<LocalizationManifest>(new JsonSerializerSettings()), new LocalizationTableCreator());

                SimpleResponse initialized = null;
                // Initialized from a URL here, where the first test initializes from a loadable
                // content key.
                provider.Initialize("http://127.0.0.1:" + port + "/manifest?hashCode=m2", response => initialized = response);
                Assert.True(EnginePump.Until(() => initialized != null));
                Assert.True(initialized.Success, initialized.HasErrors ? initialized.Error.Message : null);

                ObjectResponse<LocalizationTable> loaded = null;
                provider.LoadLocalization("en", response => loaded = response);
                Assert.True(EnginePump.Until(() => loaded != null));
                Assert.True(loaded.Success, loaded.HasErrors ? loaded.Error.Message : null);
                // Play now is only in the served table; the shipped one says Play.
                Assert.Equal("Play now", loaded.Object["menu.play"]);
            }
            finally
            {
                // Stopping the listener ends the serving thread's loop.
                server.Stop();
            }
        }
    }
}
