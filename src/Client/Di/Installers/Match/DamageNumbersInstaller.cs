using Aftermath.Client.GamePlay.Presentation.DamagePresentation;
using Aftermath.Client.GamePlay.Views.DamageViews;
using Zenject;

namespace Aftermath.Client.Di.Installers.Match
{
    /// <summary>
    /// Floating damage numbers: the entity presenter and the factory the scene's number provider
    /// uses to create views from the "DamageNumberView" prefab.
    /// </summary>
    public sealed class DamageNumbersInstaller : Installer<DamageNumbersInstaller>
    {
        /// <summary>
        /// A new number for the same damage entity replaces the shown one at most this often, in seconds.
        /// </summary>
        private const float ShowFrequency = 0.25f;

        public override void InstallBindings()
        {
            Container.BindInterfacesAndSelfTo<DamageNumberEntityPresenter>().AsSingle();
            Container.Bind<float>().FromInstance(ShowFrequency).WhenInjectedInto<DamageNumberEntityPresenter>();

            Container.Bind<DamageNumberView.Factory>().ToSelf().AsSingle();
            Container.Bind<DamageNumberView>().ToSelf().FromResource("DamageNumberView").WhenInjectedInto<DamageNumberView.Factory>();
        }
    }
}
