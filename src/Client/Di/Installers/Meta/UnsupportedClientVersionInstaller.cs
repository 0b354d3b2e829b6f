/*
 * Handles the unsupported-client-version case. The unsupported-version signal runs
 * UnsupportedClientVersionCommand, and UnsupportedClientVersionScreen is bound together with a
 * string taken from the store config. The PublishStoreConfig arrives as Install's argument and is
 * kept in a field. It is then passed on the same way to the nested presentation installer, which
 * is the part that reads it.
 */
using Aftermath.Client.Commands;
using Aftermath.Client.Presentation.ViewModels.Windows;
using Aftermath.ClientConfigs;
using JetBrains.Annotations;
using UnityEngine;
using Zenject;
using ApplicationSignals = Aftermath.Client.Signals.ApplicationSignals;

namespace Aftermath.Client.Di.Installers.Meta
{
    public sealed class UnsupportedClientVersionInstaller: Installer<PublishStoreConfig, UnsupportedClientVersionInstaller>
    {
        private readonly PublishStoreConfig _storeConfig;

        public UnsupportedClientVersionInstaller(PublishStoreConfig storeConfig)
        {
            _storeConfig = storeConfig;
        }

        [UsedImplicitly]
        private sealed class SignalsInstaller: Installer<SignalsInstaller>
        {
            public override void InstallBindings()
            {
                Container.BindSignalToCommand<ApplicationSignals.UnsupportedClientVersionSignal, UnsupportedClientVersionCommand>();
            }
        }

        [UsedImplicitly]
        private sealed class PresentationInstaller: Installer<PublishStoreConfig, PresentationInstaller>
        {
            private readonly PublishStoreConfig _storeConfig;

            public PresentationInstaller(PublishStoreConfig storeConfig)
            {
                _storeConfig = storeConfig;
            }

            public override void InstallBindings()
            {
                Container.BindViewModel<UnsupportedClientVersionScreen>();
                // WhenInjectedInto limits this plain string binding to
                // UnsupportedClientVersionScreen, so other classes that ask for a string do not
                // receive the store config's AppStoreLink value.
                Container.Bind<string>().FromInstance(_storeConfig.AppStoreLink).WhenInjectedInto<UnsupportedClientVersionScreen>();
            }
        }

        public override void InstallBindings()
        {
            SignalsInstaller.Install(Container);
            PresentationInstaller.Install(Container, _storeConfig);
        }
    }
}
