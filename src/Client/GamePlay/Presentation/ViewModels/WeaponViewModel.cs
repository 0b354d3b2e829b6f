/*
 * Presents one weapon slot: icon, ammo text, active and hidden state, reload and damage-charge
 * progress, and several derived flags. Every UpdateModel compares the WeaponModel with cached
 * fields and notifies only what changed. CanBeReload depends on four cached inputs and is
 * recomputed in each block that refreshes one of them. An earlier block may therefore use a stale
 * input, but the flag is correct once the whole method has run. Taps are forwarded through
 * OnWeaponTap.
 */
using System;
using System.Text;
using Aftermath.Client.Core.Utilities;
using Aftermath.Client.GamePlay.Models;
using Aftermath.Common.Utils;
using Aftermath.IoC.View;
using UnityEngine;
using UnityWeld.Binding;

namespace Aftermath.Client.GamePlay.Presentation.ViewModels
{
    [Binding]
    public sealed class WeaponViewModel : ViewModel<WeaponModel>
    {
        /// <summary>
        /// Reused across updates to build the ammo text.
        /// </summary>
        private readonly StringBuilder _stringBuilder = new StringBuilder();
        private bool _canBeReload;
        private bool _clipIsEmpty;
        private bool _isNoAmmo;
        private float _clipShortageRatio;
        private readonly IProvider<string, Sprite> _weaponIconProvider;
        private string _weaponId;
        /// <summary>
        /// Last-seen values. They feed CheckCanBeReload and the change checks below.
        /// </summary>
        private int _ammoInClip, _ammoInReserve, _clipSize;
        private float _reloadProgress;
        private string _weaponAmmoText;

        public WeaponViewModel(IProvider<string, Sprite> weaponIconProvider)
        {
            _weaponIconProvider = weaponIconProvider;
        }
        
        [Binding]
        public bool IsActive { get; private set; }

        [Binding]
        public bool IsHiden { get; private set; }

        [Binding]
        public Sprite Icon { get; private set; }

        [Binding]
        public bool Powershot { get; private set; }

        [Binding]
        public bool DamageCharge { get; private set; }

        [Binding]
        public float DamageProgress { get; private set; }

        [Binding]
        public string WeaponAmmoText => _weaponAmmoText;

        [Binding]
        public bool CanBeReload
        {
            get { return _canBeReload; }
            private set
            {
                if (value == _canBeReload) return;

                _canBeReload = value;
                OnPropertyChanged(nameof(CanBeReload));
            }
        }

        [Binding]
        public float ReloadProgress => _reloadProgress;

        [Binding]
        public float ClipShortageRatio
        {
            get { return _clipShortageRatio; }
            private set
            {
                if (Mathf.Approximately(_clipShortageRatio, value)) return;
                _clipShortageRatio = value;
                OnPropertyChanged(nameof(ClipShortageRatio));
            }
        }

        [Binding]
        public bool ClipIsEmpty
        {
            get { return _clipIsEmpty; }
            private set
            {
                if (value == _clipIsEmpty)
                    return;

                _clipIsEmpty = value;
                OnPropertyChanged(nameof(ClipIsEmpty));
            }
        }

        [Binding]
        public bool IsNoAmmo
        {
            get { return _isNoAmmo; }
            private set
            {
                if (value == _isNoAmmo) return;

                _isNoAmmo = value;
                OnPropertyChanged(nameof(IsNoAmmo));
            }
        }

        public event Action OnWeaponTap;

        public override void UpdateModel(WeaponModel model)
        {
            base.UpdateModel(model);

            // _weaponId starts null, so the first model loads its icon.
            if (_weaponId != model.WeaponIconId)
            {
                Icon = _weaponIconProvider.Get(model.WeaponIconId);
                _weaponId = model.WeaponIconId;
                OnPropertyChanged(nameof(Icon));
            }

            // The ammo text and the ammo-derived flags are rebuilt only when the clip or reserve
            // count changes.
            if (_ammoInClip != model.AmmoInClip || _ammoInReserve != Model.AmmoInReserve)
            {
                _ammoInClip = Model.AmmoInClip;
                _ammoInReserve = Model.AmmoInReserve;

                //Не используем string.Format чтобы избегануть аллокаций.
                _stringBuilder.Length = 0;
                _stringBuilder.Capacity = 0;

                // Example: 12 in the clip and 36 in reserve give "12/36". A default weapon shows
                // "12/∞" whatever its reserve is.
                _stringBuilder.Append(_ammoInClip);
                _stringBuilder.Append("/");

                if (!model.IsDefault)
                {
                    _stringBuilder.Append(_ammoInReserve);
                }
                else
                {
                    _stringBuilder.Append("∞");
                }
                
                _weaponAmmoText = _stringBuilder.ToString();

                OnPropertyChanged(nameof(WeaponAmmoText));

                // Uses the previous _clipSize, _reloadProgress and IsActive. The later blocks
                // recompute it if any of those changed in this same update.
                CanBeReload = CheckCanBeReload();
                // ClipIsEmpty needs only an empty clip, while IsNoAmmo also needs an empty
                // reserve, so 0/30 is empty but not out of ammo. For the ratio, 6 rounds of a
                // 12-round clip gives 0.5.
                ClipIsEmpty = _ammoInClip == 0;
                IsNoAmmo = _ammoInClip == 0 && _ammoInReserve == 0;
                // Uses the model's clip size, since _clipSize is refreshed only further down.
                ClipShortageRatio = _ammoInClip/(float) model.ClipSize;
            }

            if (IsActive != model.IsActive)
            {
                IsActive = Model.IsActive;
                OnPropertyChanged(nameof(IsActive));
                CanBeReload = CheckCanBeReload();
            }

            if (IsHiden != model.IsHiden)
            {
                IsHiden = Model.IsHiden;
                OnPropertiesChanged(nameof(IsHiden));
            }

            // Any change larger than float.Epsilon counts, so reload progress is pushed on
            // practically every update while a reload runs.
            if (Math.Abs(_reloadProgress - model.ReloadProgress) > float.Epsilon)
            {
                _reloadProgress = model.ReloadProgress;
                CanBeReload = CheckCanBeReload();
                OnPropertyChanged(nameof(ReloadProgress));
            }

            // Clip size is not bound directly. It is cached only to feed CheckCanBeReload.
            if (_clipSize != model.ClipSize)
            {
                _clipSize = Model.ClipSize;
                CanBeReload = CheckCanBeReload();
            }

            if (Powershot != Model.Powershot)
            {
                Powershot = Model.Powershot;
                OnPropertyChanged(nameof(Powershot));
            }

            if (DamageCharge != Model.DamageCharge)
            {
                DamageCharge = Model.DamageCharge;
                OnPropertyChanged(nameof(DamageCharge));
            }

            // A 0.01 tolerance applies, so a move from 0.30 to 0.305 is not pushed.
            if (Math.Abs(DamageProgress - Model.DamageProgress) > 0.01f)
            {
                DamageProgress = Model.DamageProgress;
                OnPropertyChanged(nameof(DamageProgress));
            }
        }

        [Binding]
        public void OnTap()
        {
            OnWeaponTap.SafeInvoke();
        }

        /// <summary>
        /// Example: 5 of 12 in the clip, no reload running, 20 in reserve and an active weapon
        /// gives true. A full clip, a running reload, an empty reserve or an inactive weapon each
        /// gives false.
        /// </summary>
        private bool CheckCanBeReload()
        {
            return _ammoInClip < _clipSize && _reloadProgress <= 0 && _ammoInReserve != 0 && IsActive;
        }
    }
}
