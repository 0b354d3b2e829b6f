/*
 * Holds bindable state for one kill log line: killer and victim names and status colours, the
 * damage source kind and, for weapons, the icon, rarity colour and level, plus the self-kill and
 * highlighting flags. UpdateModel compares each new value with the current one and raises a
 * notification only for properties that actually change. Separate helpers refresh the source,
 * target and damage source. Himself and the highlighting flag are then derived from the same
 * source and target.
 */
using Aftermath.Client.GamePlay.Presentation.KillLog;
using Aftermath.Client.Services.Localization;
using Aftermath.ClientConfigs;
using Aftermath.ClientConfigs.KillLog;
using Aftermath.Common.Utils;
using UnityEngine;
using UnityWeld.Binding;
using Zenject;

namespace Aftermath.Client.Presentation.ViewModels.KillLog
{
    [Binding]
    public sealed class KillMsgViewModel : KillLogMsgViewModel<KillMsg>
    {
        private readonly RaritySettingsConfig _raritySettingsConfig;
        private readonly KillLogMsgPresentationConfig _killLogMsgPresentationConfig;
        private readonly IProvider<string, Sprite> _weaponIconsProvider;

        [Binding] public string SourceName { get; private set; }

        [Binding] public string TargetName { get; private set; }

        [Binding] public Color SourceColor { get; private set; }

        [Binding] public Color TargetColor { get; private set; }

        [Binding] public Sprite WeaponIcon { get; private set; }

        [Binding] public Color WeaponRarityColor { get; private set; }

        [Binding] public int WeaponLevel { get; private set; }

        [Binding] public bool Grenade { get; private set; }

        [Binding] public bool Barrel { get; private set; }

        [Binding] public bool Weapon { get; private set; }

        [Binding] public bool Himself { get; private set; }

        public KillMsgViewModel(RaritySettingsConfig raritySettingsConfig,
            KillLogMsgPresentationConfig killLogMsgPresentationConfig,
            IProvider<string, Sprite> weaponIconsProvider,
            ILocalizationService localizationService)
        : base(localizationService)
        {
            _raritySettingsConfig = raritySettingsConfig;
            _killLogMsgPresentationConfig = killLogMsgPresentationConfig;
            _weaponIconsProvider = weaponIconsProvider;
        }

        public override void UpdateModel(KillMsg model)
        {
            base.UpdateModel(model);
            var sourcePlayer = Model.Source;
            var target = Model.Target;
            
            // The helpers return early on a null player, leaving that side's name and colour from
            // the previous message.
            UpdateSource(sourcePlayer);
            UpdateTarget(target);
            UpdateDamageSource(Model.DamageSource);
            
            // A self-kill when there is no source or when the source and target Ids match. This
            // reads target.Id, so the target must not be null here.
            var himself = sourcePlayer == null || sourcePlayer.Id == target.Id;
            if (Himself != himself)
            {
                Himself = himself;
                OnPropertyChanged("Himself");
            }

            UpdateHighlighting();
        }

        private void UpdateSource(Player source)
        {
            if (source == null)
            {
                return;
            }

            if (SourceName != source.Name)
            {
                SourceName = source.Name;
                OnPropertyChanged("SourceName");
            }

            // The colour is chosen by player status from the presentation config and compared by
            // value, so an unchanged colour raises nothing.
            var sourceColor = _killLogMsgPresentationConfig.GetColor(source.Status);
            if (SourceColor != sourceColor)
            {
                SourceColor = sourceColor;
                OnPropertyChanged("SourceColor");
            }
        }

        private void UpdateTarget(Player target)
        {
            if (target == null)
            {
                return;
            }

            if (TargetName != target.Name)
            {
                TargetName = target.Name;
                OnPropertyChanged("TargetName");
            }

            var targetColor = _killLogMsgPresentationConfig.GetColor(target.Status);
            if (TargetColor != targetColor)
            {
                TargetColor = targetColor;
                OnPropertyChanged("TargetColor");
            }
        }

        private void UpdateDamageSource(DamageSource damageSource)
        {
            var grenade = damageSource is Grenade;
            if (Grenade != grenade)
            {
                Grenade = grenade;
                OnPropertyChanged("Grenade");
            }

            var barrel = damageSource is Barrel;
            if (Barrel != barrel)
            {
                Barrel = barrel;
                OnPropertyChanged("Barrel");
            }

            var weapon = damageSource is Weapon;
            if (Weapon != weapon)
            {
                Weapon = weapon;
                OnPropertyChanged("Weapon");
            }

            // Non-weapon sources leave the icon, rarity colour and level from the last weapon kill
            // unchanged.
            if (!Weapon)
            {
                return;
            }

            var weaponModel = (Weapon) damageSource;

            // The icon is looked up by view id and compared by reference, so the same sprite
            // instance raises no notification.
            var weaponIcon = _weaponIconsProvider.Get(weaponModel.ViewId);
            if (WeaponIcon != weaponIcon)
            {
                WeaponIcon = weaponIcon;
                OnPropertyChanged("WeaponIcon");
            }

            var weaponRarityColor = _raritySettingsConfig.GetInfo(weaponModel.Rarity).Color;
            if (WeaponRarityColor != weaponRarityColor)
            {
                WeaponRarityColor = weaponRarityColor;
                OnPropertyChanged("WeaponRarityColor");
            }

            if (WeaponLevel != weaponModel.Level)
            {
                WeaponLevel = weaponModel.Level;
                OnPropertyChanged("WeaponLevel");
            }
        }

        /// <summary>
        /// Highlights lines where the local player killed someone else. If the local player kills
        /// another player, it is true. If the local player kills themself, or the source is missing
        /// or not Local, it is false.
        /// </summary>
        private void UpdateHighlighting()
        {
            var localPlayer = Model.Source;
            var target = Model.Target;
            SetHeighlighting(localPlayer != null && localPlayer.Status == PlayerStatus.Local && localPlayer.Id != target.Id);
        } 

        /// <summary>
        /// Zenject factory used to create instances with their constructor dependencies injected.
        /// </summary>
        public class Factory : Factory<KillMsgViewModel>
        {
        }
    }
}
