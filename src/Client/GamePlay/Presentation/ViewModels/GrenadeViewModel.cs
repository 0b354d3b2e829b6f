/*
 * Presents one grenade slot for data binding. Each UpdateModel call compares a GrenadeModel with
 * cached values and raises change notifications only for what differs. The icon and colour are
 * looked up by class id. Cooldown becomes both a fill fraction and a whole-second countdown, and
 * selectability comes from activity and remaining cooldown. The games-to-unlock label is set once
 * from MatchInfo in the constructor and afterwards can only be switched off. Taps are forwarded
 * through OnGrenadeTap to whatever subscribed, which in this code is WeaponPanel.
 */
using System;
using System.Collections.Generic;
using Aftermath.Client.Core.Utilities;
using Aftermath.Client.GamePlay.Models;
using Aftermath.Common.Utils;
using Aftermath.IoC.View;
using UnityEngine;
using UnityWeld.Binding;

namespace Aftermath.Client.GamePlay.Presentation.ViewModels
{
    [Binding]
    public sealed class GrenadeViewModel : ViewModel<GrenadeModel>
    {
        private readonly IProvider<string, Sprite> _grenadeIconProvider;
        private readonly Dictionary<string, Color> _grenadeClassColors;
        private float _progress;
        private string _classId;
        private bool _grenadeCooldownAnimation;
        private bool _grenadeIsSelectable;
        /// <summary>
        /// GrenadeCooldownAnimation turns on when the countdown, after rounding up, is at or below
        /// this value.
        /// </summary>
        private readonly float _animationTreshold;
        
        public GrenadeViewModel(IProvider<string, Sprite> grenadeIconProvider, MatchInfo matchInfo, 
            Dictionary<string, Color> grenadeClassColors, float grenadeAnimationTreshold)
        {
            _grenadeIconProvider = grenadeIconProvider;
            _grenadeClassColors = grenadeClassColors;
            _animationTreshold = grenadeAnimationTreshold;

            // Example: 2 games played out of 5 needed makes the label visible with the argument 3.
            // At 5 or more games it starts hidden, and this class never shows it again.
            GamesToUnlockVisible = matchInfo.GamesPlayed < matchInfo.GamesToUnlockGrenade;
            GamesToUnlockArgs = new object[]{matchInfo.GamesToUnlockGrenade - matchInfo.GamesPlayed};
        }
        
        [Binding]
        public bool IsActive { get; private set; }

        [Binding]
        public Sprite Icon { get; private set; }

        [Binding]
        public bool GamesToUnlockVisible { get; private set; }
        
        [Binding]
        public object[] GamesToUnlockArgs { get; private set; }

        [Binding]
        public float CooldownProgress => _progress;

        [Binding]
        public float CurrentCooldown { get; private set; }

        [Binding]
        public Color GrenadeColor { get; private set; }
        
        [Binding]
        public bool GrenadeCooldownAnimation
        {
            get { return _grenadeCooldownAnimation; }
            private set
            {
                if(_grenadeCooldownAnimation==value)
                    return;
                _grenadeCooldownAnimation = value;
                OnPropertyChanged(nameof(GrenadeCooldownAnimation));
            }
        }
        
        [Binding]
        public bool GrenadeIsSelectable
        {
            get { return _grenadeIsSelectable; }
            private set
            {
                if(_grenadeIsSelectable==value)
                    return;
              
                _grenadeIsSelectable = value;
                
                OnPropertyChanged(nameof(GrenadeIsSelectable));
            }
        }
        
        public event Action OnGrenadeTap;

        public override void UpdateModel(GrenadeModel model)
        {
            base.UpdateModel(model);

            // _classId starts null, so the first model with a class id loads both icon and colour.
            // The colour dictionary indexer throws KeyNotFoundException when the class id has no
            // entry.
            if(_classId!=model.ClassId)
            {
                Icon = _grenadeIconProvider.Get(model.ClassId);
                _classId = model.ClassId;
                GrenadeColor = _grenadeClassColors[model.ClassId];
                OnPropertiesChanged(nameof(Icon), nameof(GrenadeColor));
            }

            if (IsActive != model.IsActive)
            {
                IsActive = Model.IsActive;
                OnPropertiesChanged(nameof(IsActive));
            }

            // Fraction of the cooldown already elapsed. Cooldown 10 with CurrentCooldown 2.5 gives
            // 1 - 0.25 = 0.75, and no remaining cooldown gives 0.
            var progress = model.CurrentCooldown > 0 ? 1- model.CurrentCooldown / model.Cooldown : 0f;

            // The countdown and the animation flag are refreshed only inside this block, so they
            // change only when the fraction changes. Example: 2.5 seconds remaining shows 3, and
            // with a threshold of 3 the animation turns on.
            if (!Mathf.Approximately(_progress, progress))
            {
                _progress = progress;
                CurrentCooldown = Mathf.Ceil(model.CurrentCooldown);
                GrenadeCooldownAnimation = CurrentCooldown <= _animationTreshold;
                
                OnPropertiesChanged(nameof(CooldownProgress),nameof(CurrentCooldown));
            }

            // Once the grenade is active in the match, this instance hides the unlock label for
            // good.
            if (GamesToUnlockVisible && model.IsActiveInMatch)
            {
                GamesToUnlockVisible = false;
                OnPropertiesChanged(nameof(GamesToUnlockVisible));
            }

            // Recomputed on every update, but the setter notifies only on an actual change. The
            // grenade is selectable when it is not currently active and has no cooldown left.
            GrenadeIsSelectable = !IsActive && model.CurrentCooldown <= 0;
        }
        
        [Binding]
        public void OnTap()
        {
            OnGrenadeTap.SafeInvoke();
        }
    }
}
