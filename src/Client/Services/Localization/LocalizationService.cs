/*
 * Loads localization tables as a launchable subsystem and answers string lookups for the current
 * language. Launch runs a chain of asynchronous steps. First, a file cache is initialized on a
 * worker thread. Next, a resource system is built over that cache and the language provider loads
 * the manifest. Then the localization provider starts with the chosen language, and the outcome
 * goes to OnLaunchSuccess or OnLaunchFailure. Every asynchronous result is dispatched to the Unity
 * thread and first checks a Holder token, so results arriving after a cancelled launch or an
 * abandoned language change are ignored. Lookups fall back to the bracketed key on any error.
 */
using System;
using System.Threading;
using Aftermath.Client.Core.Utilities;
using Aftermath.ClientConfigs;
using Newtonsoft.Json;
using ZENRIVAN.Common.Localization;
using ZENRIVAN.Common.Responses;
using ZENRIVAN.Common.Unity;
using ZENRIVAN.ResourceSystem;
using ZENRIVAN.ResourceSystem.Common;
using ZENRIVAN.ResourceSystem.DefaultImplementations;
using ZENRIVAN.ResourceSystem.Extensions.LanguageProvider;
using ZENRIVAN.ResourceSystem.ResourceProviders.ExternalResourceProvider;
using UnityEngine;

namespace Aftermath.Client.Services.Localization
{
    public sealed class LocalizationService : SubSystem, ILocalizationService, IDisposable
    {
        /// <summary>
        /// This format is used when a lookup fails, so the key "title" shows as "[title]".
        /// </summary>
        private const string KeyNotFoundFormat = "[{0}]";

        private readonly LocalizationConfig _config;

        private FileCache _fileCache;
        private ResourceSystem _resourceSystem;
        private ResourceSystemLanguageProvider _resourceSystemLanguageProvider;
        private LocalizationProvider _localizationProvider;
        private string _language;

        /// <summary>
        /// _holder guards the launch chain, and _changeLanguageHolder guards the single pending
        /// SetLanguage call. Releasing either one makes its pending callbacks return without
        /// effect.
        /// </summary>
        private Holder _holder;
        private Holder _changeLanguageHolder;

        public LocalizationService(LocalizationConfig config)
        {
            _config = config;
        }

        /// <summary>
        /// Setting this only stores the code and loads no tables; switching the tables is
        /// SetLanguage's job.
        /// </summary>
        public string Language {
            get
            {
                return _language;
            }

            set
            {
                if (_language != value)
                {
                    _language = value;
                }
            }
        }

        /// <summary>
        /// Fails at once unless the subsystem is running, the config supports the language, and no
        /// other change is pending. Otherwise it asks the localization provider to switch and
        /// reports the result on the Unity thread.
        /// </summary>
        public void SetLanguage(string language, System.Action onSuccess, System.Action onFailure)
        {
            if (State != SystemState.Running)
            {
                onFailure.SafeInvoke();
                return;
            }

            if (!_config.IsLanguageSupported(language))
            {
                onFailure.SafeInvoke();
                return;
            }

            if (_changeLanguageHolder != null)
            {
                onFailure.SafeInvoke();
                return;
            }

            var coroutine = SingletonBehavior<CoroutineManager>.Instance;

            // The local copy lets the callbacks check this request's own holder even after the
            // field has been cleared or replaced.
            var holder = _changeLanguageHolder = new Holder();

            _localizationProvider.SetLanguage(language, delegate(SimpleResponse response)
            {
                if (response.HasErrors)
                {
                    UnityThreadHelper.Dispatcher.Dispatch(() =>
                    {
                        if (holder.Released)
                        {
                            return;
                        }

                        OnSetLanguageFinished(onFailure);
                    });
                }
                else
                {
                    UnityThreadHelper.Dispatcher.Dispatch(() =>
                    {
                        if (holder.Released)
                        {
                            return;
                        }

                        // Language is updated only after the provider reports success, so a failed
                        // switch keeps the previous code.
                        Language = language;
                        OnSetLanguageFinished(onSuccess);
                    });
                }
            });
        }

        /// <summary>
        /// FileCache.Initialize runs on a newly started thread. Its result is handed back through
        /// the Unity dispatcher and stored in the field only if the launch holder has not been
        /// released in the meantime.
        /// </summary>
        private void InitializeFileCache(Holder holder, System.Action onFinish)
        {
            var fileCache = new FileCache(UnityEngine.Application.streamingAssetsPath, UnityEngine.ThreadPriority.Normal, FileCache.FileCacheMode.Automatic);

            new Thread(() =>
            {
                fileCache.Initialize();

                UnityThreadHelper.Dispatcher.Dispatch(() =>
                {
                    if (holder.Released)
                    {
                        return;
                    }

                    _fileCache = fileCache;

                    onFinish.SafeInvoke();
                });
            }).Start();
        }

        private void InitializeLanguageProvider(Holder holder, ResourceSystem resourceSystem, System.Action onSuccess, System.Action onFailure)
        {
            var manifestContentParser = new JSONResourceCreator<LocalizationManifest>(new JsonSerializerSettings());
            var localizationContentParser = new LocalizationTableCreator();

            var languageProvider = new ResourceSystemLanguageProvider(resourceSystem,
                                                                      manifestContentParser,
                                                                      localizationContentParser);
            languageProvider.LoadMode = LoadMode.Memory;

            var localizationProvider = new LocalizationProvider(languageProvider);

            var localizationManifest = new CustomLoadableContent("localizationManifest");

            // The two providers reference each other. InitializeLocalizationProvider later reads
            // the localization provider back through this property.
            languageProvider.LocalizationProvider = localizationProvider;

            var coroutine = SingletonBehavior<CoroutineManager>.Instance;

            languageProvider.Initialize(localizationManifest, delegate(SimpleResponse response)
            {
                if (response.HasErrors)
                {
                    UnityThreadHelper.Dispatcher.Dispatch(() =>
                    {
                        if (holder.Released)
                        {
                            return;
                        }

                        onFailure.SafeInvoke();
                    });
                }
                else
                {
                    UnityThreadHelper.Dispatcher.Dispatch(() =>
                    {
                        if (holder.Released)
                        {
                            return;
                        }

                        // The provider is stored only on success. InitializeLocalizationProvider
                        // reads this field, so it must run after this step.
                        _resourceSystemLanguageProvider = languageProvider;

                        onSuccess.SafeInvoke();
                    });
                }
            });
        }

        private void InitializeLocalizationProvider(Holder holder, System.Action onSuccess, System.Action onFailure)
        {
            _localizationProvider = _resourceSystemLanguageProvider.LocalizationProvider;

            // A non-empty ForceLanguage in the config overrides the device language. If the result
            // is unsupported, DefaultLanguage is used instead; for example, a device set to Thai
            // without Thai support gets the default.
            var language = string.IsNullOrEmpty(_config.ForceLanguage) ? GetCurrentLanguage() : _config.ForceLanguage;

            if (!_config.IsLanguageSupported(language))
            {
                language = _config.DefaultLanguage;
            }

            _localizationProvider.Initialize(language, _config.DefaultLanguage, delegate(SimpleResponse response)
            {
                if (response.HasErrors)
                {
                    UnityThreadHelper.Dispatcher.Dispatch(() =>
                    {
                        if (holder.Released)
                        {
                            return;
                        }

                        onFailure.SafeInvoke();
                    });
                }
                else
                {
                    // This assignment runs before the dispatch and the holder check, on whichever
                    // thread the provider's callback uses.
                    Language = language;

                    UnityThreadHelper.Dispatcher.Dispatch(() =>
                    {
                        if (holder.Released)
                        {
                            return;
                        }

                        onSuccess.SafeInvoke();
                    });
                }
            });
        }

        /// <summary>
        /// Drops every provider reference and the language. Lookups made afterwards throw inside
        /// GetString and return the bracketed key.
        /// </summary>
        private void Clean()
        {
            _fileCache = null;
            _resourceSystem = null;
            _resourceSystemLanguageProvider = null;
            _localizationProvider = null;
            _language = null;
        }

        /// <summary>
        /// Maps the device language to a language code. Chinese and ChineseSimplified both give
        /// "zh-cn", Portuguese gives "pt-br", Ukrainian gives "ua", and any unlisted language gives
        /// the config's DefaultLanguage.
        /// </summary>
        private string GetCurrentLanguage()
        {
            switch (UnityEngine.Application.systemLanguage)
            {
                case SystemLanguage.Afrikaans:
                    return "af";

                case SystemLanguage.Arabic:
                    return "ar";

                case SystemLanguage.Basque:
                    return "eu";

                case SystemLanguage.Belarusian:
                    return "be";

                case SystemLanguage.Bulgarian:
                    return "bg";

                case SystemLanguage.Catalan:
                    return "ca";

                case SystemLanguage.Chinese:
                    return "zh-cn";

                case SystemLanguage.ChineseSimplified:
                    return "zh-cn";

                case SystemLanguage.ChineseTraditional:
                    return "zh-tw";

                case SystemLanguage.Czech:
                    return "cs";

                case SystemLanguage.Danish:
                    return "da";

                case SystemLanguage.Dutch:
                    return "nl";

                case SystemLanguage.English:
                    return "en";

                case SystemLanguage.Estonian:
                    return "et";

                case SystemLanguage.Faroese:
                    return "fo";

                case SystemLanguage.Finnish:
                    return "fi";

                case SystemLanguage.French:
                    return "fr";

                case SystemLanguage.German:
                    return "de";

                case SystemLanguage.Greek:
                    return "el";

                case SystemLanguage.Hebrew:
                    return "he";

                case SystemLanguage.Hungarian:
                    return "hu";

                case SystemLanguage.Icelandic:
                    return "is";

                case SystemLanguage.Indonesian:
                    return "id";

                case SystemLanguage.Italian:
                    return "it";

                case SystemLanguage.Japanese:
                    return "ja";

                case SystemLanguage.Korean:
                    return "ko";

                case SystemLanguage.Latvian:
                    return "lv";

                case SystemLanguage.Lithuanian:
                    return "lt";

                case SystemLanguage.Norwegian:
                    return "no";

                case SystemLanguage.Polish:
                    return "pl";

                case SystemLanguage.Portuguese:
                    return "pt-br";

                case SystemLanguage.Romanian:
                    return "ro";

                case SystemLanguage.Russian:
                    return "ru";

                case SystemLanguage.SerboCroatian:
                    return "sr";

                case SystemLanguage.Slovak:
                    return "sk";

                case SystemLanguage.Slovenian:
                    return "sl";

                case SystemLanguage.Spanish:
                    return "es";

                case SystemLanguage.Swedish:
                    return "sv";

                case SystemLanguage.Thai:
                    return "th";

                case SystemLanguage.Turkish:
                    return "tr";

                case SystemLanguage.Ukrainian:
                    return "ua";

                case SystemLanguage.Vietnamese:
                    return "vi";

                default:
                    return _config.DefaultLanguage;
            }
        }

        /// <summary>
        /// Starts the launch chain with a fresh holder. Each step's success handler starts the next
        /// step.
        /// </summary>
        protected override void DoLaunch()
        {
            _holder = new Holder();

            InitializeFileCache(_holder, OnFileCacheInitialized);
        }

        /// <summary>
        /// Only a pending language change is released here. Once a launch has completed, either
        /// successfully or not, _holder is already null.
        /// </summary>
        protected override void DoFinish()
        {
            Clean();

            if (_changeLanguageHolder != null)
            {
                _changeLanguageHolder.Release();
                _changeLanguageHolder = null;
            }
        }

        /// <summary>
        /// Releasing the holder makes any launch-step callback still in flight return without
        /// touching fields or reporting a result.
        /// </summary>
        protected override void DoCancelLaunch()
        {
            if (_holder != null)
            {
                _holder.Release();
                _holder = null;
            }

            Clean();
        }

        private void OnFileCacheInitialized()
        {
            var remoteFileLoader = new RemoteFileLoader(10, 5, 10000);
            var remoteFileInfoProvider = new FileCacheFileInfoProvider();
            var resourceProvider = new ExternalResourceProvider(remoteFileLoader, _fileCache, remoteFileInfoProvider);

            _resourceSystem = new ResourceSystem(20);
            _resourceSystem.Bind(resourceProvider);

            InitializeLanguageProvider(_holder, _resourceSystem, OnInitializeLanguageProviderSuccess, OnInitializeLanguageProviderFailure);
        }

        private void OnInitializeLanguageProviderSuccess()
        {
            InitializeLocalizationProvider(_holder, OnInitializeLocalizationProviderSuccess, OnInitializeLocalizationProviderFailure);
        }

        private void OnInitializeLanguageProviderFailure()
        {
            // _holder is cleared before Clean, so a later cancel has nothing left to release.
            _holder = null;

            Clean();

            OnLaunchFailure();
        }

        private void OnInitializeLocalizationProviderSuccess()
        {
            _holder = null;

            OnLaunchSuccess();
        }

        private void OnInitializeLocalizationProviderFailure()
        {
            _holder = null;

            Clean();

            OnLaunchFailure();
        }

        private void OnSetLanguageFinished(System.Action action)
        {
            _changeLanguageHolder = null;
            action.SafeInvoke();
        }

        /// <summary>
        /// Any exception gives the bracketed key, including the null provider seen before launch
        /// finishes or after Clean.
        /// </summary>
        public string GetString(string key)
        {
            try
            {
                return _localizationProvider.GetLocalization(key);
            }
            catch (Exception)
            {
                return String.Format(KeyNotFoundFormat, key);
            }
        }

        /// <summary>
        /// If the localized text has a placeholder that args cannot fill, FormatException is raised
        /// and key "score" gives "[score][FORMAT]". Any other error gives just "[score]".
        /// </summary>
        public string GetString(string key, params object[] args)
        {
            String text;
            try
            {
                text = String.Format(_localizationProvider.GetLocalization(key), args);
            }
            catch (Exception ex)
            {
                text = String.Format(KeyNotFoundFormat, key);
                if (ex is FormatException)
                {
                    text = String.Format("{0}[FORMAT]", text);
                }
            }
            return text;
        }

        public void Dispose()
        {
            Finish();
        }

        /// <summary>
        /// A one-way cancellation flag. Once Released is set it stays set, and each dispatched
        /// callback checks it to drop stale results.
        /// </summary>
        private class Holder
        {
            public bool Released { get; private set; }

            public Holder()
            {
            }

            public void Release()
            {
                Released = true;
            }
        }
    }
}
