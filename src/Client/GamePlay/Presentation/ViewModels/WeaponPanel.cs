/*
 * Groups the default, primary and secondary weapon view models and the grenade view model under
 * one bindable panel. UpdateModel splits WeaponsInfo and passes each part to the matching child.
 * Taps raised by the children become button bits OR-ed into the shared InputData. Dispose detaches
 * those handlers.
 */
using Aftermath.Client.GamePlay.Models;
using Aftermath.Client.Models;
using Aftermath.Common.Input;
using Aftermath.IoC.View;
using UnityWeld.Binding;

namespace Aftermath.Client.GamePlay.Presentation.ViewModels
{
    [Binding]
    public sealed class WeaponPanel : ViewModel<WeaponsInfo>
    {
        /// <summary>
        /// Shared input state. This class only sets bits in Buttons and never clears them, so a tap
        /// stays set until other code resets it.
        /// </summary>
        private readonly InputData _inputData;
        
        public WeaponPanel(WeaponViewModel defaultViewModel,
            WeaponViewModel primaryViewModel,
            WeaponViewModel secondaryViewModel,
            GrenadeViewModel grenadeViewModel,
            InputData inputData)
        {
            DefaultWeaponInfo = defaultViewModel;
            PrimaryWeaponInfo = primaryViewModel;
            SecondaryWeaponInfo = secondaryViewModel;
            GrenadeViewModel = grenadeViewModel;
            
            DefaultWeaponInfo.OnWeaponTap += OnTapDefault;
            PrimaryWeaponInfo.OnWeaponTap += OnTapPrimary;
            SecondaryWeaponInfo.OnWeaponTap += OnTapSecondary;
            GrenadeViewModel.OnGrenadeTap += OnTapGrenade;

            _inputData = inputData;
        }

        [Binding]
        public WeaponViewModel DefaultWeaponInfo { get; private set; }
        
        [Binding]
        public WeaponViewModel PrimaryWeaponInfo { get; private set; }
       
        [Binding]
        public WeaponViewModel SecondaryWeaponInfo { get; private set; }
        
        [Binding]
        public GrenadeViewModel GrenadeViewModel { get; private set; }

        private void OnTapDefault()
        {
            // OR keeps any bits already set, so several taps can be pending at once.
            _inputData.Buttons |= Buttons.DefaultWeapon;
        }
        
        private void OnTapPrimary()
        {
            _inputData.Buttons |= Buttons.PrimaryWeapon;
        }

        private void OnTapSecondary()
        {
            _inputData.Buttons |= Buttons.SecondaryWeapon;
        }
        
        private void OnTapGrenade()
        {
            _inputData.Buttons |= Buttons.Grenade;
        }
        
        public override void UpdateModel(WeaponsInfo model)
        {
            base.UpdateModel(model);

            DefaultWeaponInfo.UpdateModel(model.DefaultWeapon);
            PrimaryWeaponInfo.UpdateModel(model.PrimaryWeapon);
            SecondaryWeaponInfo.UpdateModel(model.SecondaryWeapon);
            GrenadeViewModel.UpdateModel(model.Grenade);
        }

        protected override void Dispose()
        {
            // Detaching the handlers stops the children from calling into a disposed panel.
            base.Dispose();
            
            DefaultWeaponInfo.OnWeaponTap -= OnTapDefault;
            PrimaryWeaponInfo.OnWeaponTap -= OnTapPrimary;
            SecondaryWeaponInfo.OnWeaponTap -= OnTapSecondary;
            GrenadeViewModel.OnGrenadeTap -= OnTapGrenade;
        }
    }
}
