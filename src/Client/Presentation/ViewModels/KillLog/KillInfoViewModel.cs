/*
 * Turns one kill message into bindable state for a kill info panel: the killer's name, status
 * colour and class icon, the kind of damage source and, for weapons, its icon, rarity colour,
 * power and perk flags. UpdateModel is the only entry point. It reads each value from the model
 * and the injected configs and providers, then raises change notifications in groups so bound
 * views refresh. Values that a given update does not recompute keep what the previous message set.
 */
using System.Collections.Generic;
using Aftermath.Client.GamePlay.Presentation.KillLog;
using Aftermath.Client.Services.Localization;
using Aftermath.ClientConfigs;
using Aftermath.ClientConfigs.KillLog;
using Aftermath.Common.Utils;
using Aftermath.Common.WorldState.Weapons;
using Aftermath.IoC.View;
using UnityEngine;
using UnityWeld.Binding;

namespace Aftermath.Client.Presentation.ViewModels.KillLog
{
    [Binding]
    public sealed class KillInfoViewModel : ViewModel<KillMsg>
    {
        private readonly RaritySettingsConfig _raritySettingsConfig;
        private readonly KillLogMsgPresentationConfig _killLogMsgPresentationConfig;
        private readonly IProvider<string, Sprite> _weaponIconsProvider;
        /// <summary>
        /// Class icons keyed by the killer's class name. They are read with the indexer, so every
        /// class that can appear needs an entry.
        /// </summary>
        private readonly Dictionary<string, Sprite> _characterIcons;
        private readonly ILocalizationService _localizationService;

        [Binding] public string SourceName { get; private set; }

        [Binding] public Color SourceColor { get; private set; }

        [Binding] public Sprite SourceCharacterIcon { get; private set; }

        [Binding] public Sprite WeaponIcon { get; private set; }

        [Binding] public int WeaponPower { get; private set; }

        [Binding] public bool WeaponPowerVisible { get; private set; }

        [Binding] public Color WeaponRarityColor { get; private set; }

        [Binding] public bool Grenade { get; private set; }

        [Binding] public bool Barrel { get; private set; }

        [Binding] public bool Weapon { get; private set; }

        [Binding] public bool Himself { get; private set; }

        [Binding] public bool Burning { get; private set; }

        [Binding] public bool Charging { get; private set; }

        [Binding] public bool PreciseAiming { get; private set; }

        [Binding] public bool Powershot { get; private set; }

        [Binding] public bool Shrapnel { get; private set; }

        [Binding] public bool Slowing { get; private set; }

        [Binding] public ILocalizationService LocalizationService => _localizationService;

        public KillInfoViewModel(RaritySettingsConfig raritySettingsConfig,
            KillLogMsgPresentationConfig killLogMsgPresentationConfig,
            IProvider<string, Sprite> weaponIconsProvider,
            Dictionary<string, Sprite> characterIcons,
            ILocalizationService localizationService)
        {
            _raritySettingsConfig = raritySettingsConfig;
            _killLogMsgPresentationConfig = killLogMsgPresentationConfig;
            _weaponIconsProvider = weaponIconsProvider;
            _characterIcons = characterIcons;
            _localizationService = localizationService;
        }

        public override void UpdateModel(KillMsg model)
        {
            base.UpdateModel(model);
            var sourcePlayer = Model.Source;
            // With no source player, the name, colour and icon keep their previous values, and
            // Himself below becomes true.
            if (sourcePlayer != null)
            {
                SourceName = sourcePlayer.Name;
                SourceColor = _killLogMsgPresentationConfig.GetColor(sourcePlayer.Status);
                // The dictionary indexer throws KeyNotFoundException when the class name has no
                // icon.
                SourceCharacterIcon = _characterIcons[sourcePlayer.ClassName];
                OnPropertiesChanged("SourceName", "SourceColor", "SourceCharacterIcon");
            }

            // Each flag is a type test on the damage source; a source of none of the three types
            // leaves all three false.
            var damageSource = Model.DamageSource;
            Grenade = damageSource is Grenade;
            Barrel = damageSource is Barrel;
            Weapon = damageSource is Weapon;
            OnPropertiesChanged("Grenade", "Barrel", "Weapon");

            // Weapon properties are refreshed and notified only for weapon kills; grenade or
            // barrel kills leave the last weapon's values in place.
            if (Weapon)
            {
                var weapon = (Weapon) damageSource;
                WeaponIcon = _weaponIconsProvider.Get(weapon.ViewId);
                WeaponRarityColor = _raritySettingsConfig.GetInfo(weapon.Rarity).Color;
                WeaponPower = weapon.Power;
                // A power of zero or less hides the number.
                WeaponPowerVisible = weapon.Power > 0;
                // Each perk flag is true when its bit is set in the Perks mask; a mask with
                // Burning and Slowing set gives those two true and the other four false.
                Burning = !((weapon.Perks & ItemPerks.Burning) == 0);
                Charging = !((weapon.Perks & ItemPerks.Charging) == 0);
                PreciseAiming = !((weapon.Perks & ItemPerks.PreciseAiming) == 0);
                Powershot = !((weapon.Perks & ItemPerks.Powershot) == 0);
                Shrapnel = !((weapon.Perks & ItemPerks.Shrapnel) == 0);
                Slowing = !((weapon.Perks & ItemPerks.Slowing) == 0);
                OnPropertiesChanged("WeaponIcon", "WeaponRarityColor", "WeaponPower", "WeaponPowerVisible",
                    "Burning", "Charging", "PreciseAiming", "Powershot", "Shrapnel", "Slowing");
            }

            var target = Model.Target;
            // Counts as a self-kill when there is no source player or when the source and target
            // share an Id.
            Himself = sourcePlayer == null || sourcePlayer.Id == target.Id;
            OnPropertiesChanged("Himself");
        }
    }
}
