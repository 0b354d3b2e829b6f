/*
 * Shows which of six perks a weapon's stats table carries, plus a popup with the title and
 * description of the perk the player taps. UpdateModel recomputes the six flags and NoPerks from
 * the table's perk list, raises one batched change and hides any open popup. Each bound selection
 * handler fills the title and description from PerksConfig, using the current Model, and then
 * shows the popup. A background click hides it. A selection before the first UpdateModel passes
 * whatever Model holds at that point to the description lookup.
 */
using System.Linq;
using Aftermath.Client.Models;
using Aftermath.Client.Models.Extensions;
using Aftermath.Client.Services.Localization;
using Aftermath.ClientConfigs;
using Aftermath.IoC.View;
using UnityWeld.Binding;
using Zenject;

namespace Aftermath.Client.Presentation.ViewModels
{
    [Binding]
    public sealed class WeaponPerksViewModel : ViewModel<StatsTable>
    {
        private readonly PerksConfig _perksConfig;
        private readonly ILocalizationService _localizationService;

        public WeaponPerksViewModel(PerksConfig perksConfig, ILocalizationService localizationService)
        {
            _perksConfig = perksConfig;
            _localizationService = localizationService;
        }

        [Binding]
        public bool Burning { get; private set; }

        [Binding]
        public bool Charging { get; private set; }

        [Binding]
        public bool PreciseAiming { get; private set; }

        [Binding]
        public bool Powershot { get; private set; }

        [Binding]
        public bool Shrapnel { get; private set; }

        [Binding]
        public bool Slowing { get; private set; }

        [Binding]
        public bool PerkDescriptionVisible { get; private set; }

        [Binding]
        public string PerkTitle { get; private set; }

        [Binding]
        public string PerkDescription { get; private set; }

        [Binding]
        public bool NoPerks { get; private set; }

        public override void UpdateModel(StatsTable model)
        {
            base.UpdateModel(model);
            // The perk list is queried once per flag with Contains.
            var perks = model.GetPerks();

            Burning = perks.Contains(PerkId.Burning);
            Charging = perks.Contains(PerkId.Charging);
            PreciseAiming = perks.Contains(PerkId.PreciseAiming);
            Powershot = perks.Contains(PerkId.Powershot);
            Shrapnel = perks.Contains(PerkId.Shrapnel);
            Slowing = perks.Contains(PerkId.Slowing);
            // True only when none of the six listed perks is present; any other perk id in the
            // list does not count.
            NoPerks = !(Burning
                || Charging
                || PreciseAiming
                || Powershot
                || Shrapnel
                || Slowing);

            OnPropertiesChanged(nameof(Burning)
                              , nameof(Charging)
                              , nameof(PreciseAiming)
                              , nameof(Powershot)
                              , nameof(Shrapnel)
                              , nameof(Slowing)
                              , nameof(NoPerks));
            // Hiding on every update keeps a description that belongs to the previous stats table
            // from staying on screen.
            HidePerkDescription();
        }

        [Binding]
        public void OnBurningSelected()
        {
            OnPerkSelected(PerkId.Burning);
        }

        [Binding]
        public void OnChangingSelected()
        {
            OnPerkSelected(PerkId.Charging);
        }

        [Binding]
        public void OnPreciseAimingSelected()
        {
            OnPerkSelected(PerkId.PreciseAiming);
        }

        [Binding]
        public void OnPowershotSelected()
        {
            OnPerkSelected(PerkId.Powershot);
        }

        [Binding]
        public void OnShrapnelSelected()
        {
            OnPerkSelected(PerkId.Shrapnel);
        }

        [Binding]
        public void OnSlowingSelected()
        {
            OnPerkSelected(PerkId.Slowing);
        }

        [Binding]
        public void OnBackgroundClick()
        {
            HidePerkDescription();
        }

        private void OnPerkSelected(PerkId perkId)
        {
            PerkTitle = _perksConfig.GetTitle(perkId);
            // The description is built from the current Model as well as the perk id, so the same
            // perk can read differently for different stats tables.
            PerkDescription = _perksConfig.GetDescription(perkId, _localizationService, Model);
            // The text is announced before visibility changes, so the popup opens with the new
            // title and description.
            OnPropertiesChanged(nameof(PerkTitle), nameof(PerkDescription));
            ShowPerkDescription();
        }

        private void ShowPerkDescription()
        {
            SetPerkDescriptionVisibility(true);
        }

        private void HidePerkDescription()
        {
            SetPerkDescriptionVisibility(false);
        }

        private void SetPerkDescriptionVisibility(bool visible)
        {
            // Notifies only on an actual change. Selecting a second perk while the popup is open
            // updates the text without toggling visibility.
            if (PerkDescriptionVisible != visible)
            {
                PerkDescriptionVisible = visible;
                OnPropertyChanged(nameof(PerkDescriptionVisible));
            }
        }

        public sealed class Factory : Factory<WeaponPerksViewModel>
        {
        }
    }
}
