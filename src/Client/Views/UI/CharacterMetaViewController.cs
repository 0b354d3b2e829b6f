/*
 * Menu-side character view that animates weapon swaps and loads armor from resource paths. Setting
 * WeaponScheme while the object is active starts a coroutine: it plays the switch animation, swaps
 * the model after _weaponHideTime, and waits _weaponShowTime and then until the animator ends the
 * switch. If the requested scheme changed in the meantime, it swaps again. _weaponScheme holds the
 * requested scheme and _weaponSchemeInHand the one shown. Disabling the object stops a running
 * swap and applies the requested scheme at once. Armor paths instantiate prefabs through
 * Resources, and a null path removes the piece.
 */
using System.Collections;
using Aftermath.Client.Core.Presentation;
using Aftermath.Client.GamePlay.Views;
using Aftermath.Client.Views.UI.Components.Weapons;
using UnityEngine;

namespace Aftermath.Client.Views.UI
{
    public sealed class CharacterMetaViewController : BaseCharacterViewController, ICharacterView
    {
        [SerializeField]
        private float _weaponShowTime;
        [SerializeField]
        private float _weaponHideTime;

        private WeaponScheme _weaponScheme;
        private WeaponScheme _weaponSchemeInHand;
        /// <summary>
        /// Non-null only while a swap coroutine runs, which keeps a second coroutine from starting.
        /// </summary>
        private Coroutine _coroutine;
        private string _helmetPrefabPath;
        private string _gauntletsPrefabPath;
        private string _vestPrefabPath;
        private string _bootsPrefabPath;

        public WeaponScheme WeaponScheme
        {
            get
            {
                return _weaponScheme;
            }
            set
            {
                if (ReferenceEquals(_weaponScheme, value))
                {
                    return;
                }

                _weaponScheme = value;
                // A coroutine cannot start on an inactive object, so the weapon is swapped
                // directly.
                if (!gameObject.activeInHierarchy)
                {
                    SetWeapon(_weaponScheme);
                    return;
                }

                LaunchWeaponChanging();
            }
        }

        public string HelmetPrefabPath
        {
            get { return _helmetPrefabPath; }
            set
            {
                // The prefab is reloaded only when the path changes, so assigning the same path
                // twice instantiates it once.
                if (_helmetPrefabPath != value)
                {
                    _helmetPrefabPath = value;
                    Replace(ref Helmet, _helmetPrefabPath);
                }
            }
        }

        public string GauntletsPrefabPath
        {
            get { return _gauntletsPrefabPath; }
            set
            {
                if (_gauntletsPrefabPath != value)
                {
                    _gauntletsPrefabPath = value;
                    Replace(ref Gauntlets, _gauntletsPrefabPath);
                }
            }
        }

        public string VestPrefabPath
        {
            get { return _vestPrefabPath; }
            set
            {
                if (_vestPrefabPath != value)
                {
                    _vestPrefabPath = value;
                    Replace(ref Vest, _vestPrefabPath);
                }
            }
        }

        public string BootsPrefabPath
        {
            get { return _bootsPrefabPath; }
            set
            {
                if (_bootsPrefabPath != value)
                {
                    _bootsPrefabPath = value;
                    Replace(ref Boots, _bootsPrefabPath);
                }
            }
        }

        private void OnEnable()
        {
            // Animator parameters can reset when the object is disabled, so the held weapon's
            // animation type is applied again.
            if (_weaponSchemeInHand != null)
            {
                CharacterView.CharacterAnimationController.SetWeapon((int) _weaponSchemeInHand.AnimationType);
            }
        }

        private void OnDisable()
        {
            FinishWeaponChanging();
        }

        private void LaunchWeaponChanging()
        {
            // A running swap is not restarted. When it ends, OnWeaponChangingFinished launches
            // another swap if the requested scheme differs. Example: requesting A and then B
            // during A's swap shows A first, then runs a second swap to B.
            if (_coroutine != null)
            {
                return;
            }

            // When both times are zero or less, the animation is skipped and the weapon is swapped
            // at once.
            if (_weaponHideTime <= 0f
                && _weaponShowTime <= 0f)
            {
                SetWeapon(_weaponScheme);
                return;
            }

            _coroutine = StartCoroutine(WeaponChangingCoroutine());
        }

        private void FinishWeaponChanging()
        {
            if (_coroutine == null)
            {
                return;
            }

            StopCoroutine(_coroutine);
            _coroutine = null;

            // If the coroutine stopped before its SetWeapon call, the requested scheme is put in
            // hand here. If it is already held, nothing else is needed.
            if (ReferenceEquals(_weaponSchemeInHand, _weaponScheme))
            {
                return;
            }

            SetWeapon(_weaponScheme);
        }

        private IEnumerator WeaponChangingCoroutine()
        {
            // Captures the scheme requested at the start. Later assignments are handled by a
            // follow-up swap.
            var weaponSchemeInHand = _weaponScheme;

            CharacterView.CharacterAnimationController.StartSwitchWeapon(_weaponHideTime,_weaponShowTime);

            yield return new WaitForSeconds(_weaponHideTime);

            SetWeapon(weaponSchemeInHand);

            yield return new WaitForSeconds(_weaponShowTime);

            // Polls every 0.1 s until the animator's switch ends, so the whole swap can take
            // longer than hide time plus show time.
            while (CharacterView.CharacterAnimationController.IsWeaponSwitch())
            {
                yield return new WaitForSeconds(.1f);
            }

            // Cleared before OnWeaponChangingFinished runs, so the guard in LaunchWeaponChanging
            // lets a follow-up swap start.
            _coroutine = null;

            OnWeaponChangingFinished();
        }

        private void OnWeaponChangingFinished()
        {
            if (ReferenceEquals(_weaponSchemeInHand, _weaponScheme))
            {
                return;
            }

            LaunchWeaponChanging();

        }

        protected override void SetWeapon(WeaponScheme weaponScheme)
        {
            base.SetWeapon(weaponScheme);

            _weaponSchemeInHand = weaponScheme;

            // weaponScheme must be non-null here, because its AnimationType is read.
            CharacterView.CharacterAnimationController.SetWeapon((int) weaponScheme.AnimationType);
        }

        private void Replace(ref GameObject go, string prefabPath)
        {
            if (prefabPath != null)
            {
                // The prefab loaded from Resources is instantiated, cast to GameObject and passed
                // to ReplaceArmor.
                ReplaceArmor(ref go, (GameObject) Instantiate(Resources.Load(prefabPath)));
            }
            else
            {
                // A null path destroys the current piece, if there is one, and clears the field.
                if (go != null)
                {
                    DestroyOldEquipment(go);
                }

                go = null;
            }
        }

        void IView.Show()
        {
            gameObject.SetActive(true);
        }

        void IView.Hide()
        {
            gameObject.SetActive(false);
        }

        void ICharacterView.SetParanet(Transform parentTransform)
        {
            transform.SetParent(parentTransform,false);
        }

        void ICharacterView.PlayAnimation(CharacterAnimation animation)
        {
            var animator = this.CharacterView.CharacterAnimationController;
            // Only LevelUp is handled; any other value does nothing.
            switch (animation)
            {
                case CharacterAnimation.LevelUp:
                    animator.LevelUp();
                    return; 
            }
        }

        void ICharacterView.ResetAnimator()
        {
            // Does nothing while the object is inactive. Otherwise the off/on toggle also runs
            // OnDisable, which finishes any running swap, and OnEnable, which reapplies the weapon
            // animation type.
            if (!gameObject.activeInHierarchy) return;
            
            gameObject.SetActive(false);
            gameObject.SetActive(true);
        }
    }
}
