/*
 * Holds the data for building a weapon model: part entries under string keys, an animation type
 * and a reload sound name. The constructor stores the given dictionary itself, so later edits by
 * the caller show through WeaponComponents. Equality is by reference, which is how view caches
 * keyed by schemes tell them apart.
 */
using System.Collections.Generic;
using Aftermath.ClientConfigs;

namespace Aftermath.Client.Views.UI.Components.Weapons
{
    // Представлет из себя набор компонентов для создания 3D-модели оружия.
    public sealed class WeaponScheme
    {
        private readonly Dictionary<string, string> _weaponComponents;
        private readonly WeaponAnimationType _weaponAnimationType;

        public WeaponScheme(Dictionary<string, string> weaponComponents, WeaponAnimationType weaponAnimationType,
            string reloadSound)
        {
            _weaponComponents = weaponComponents;
            _weaponAnimationType = weaponAnimationType;
            ReloadSound = reloadSound;
        }

        public Dictionary<string, string> WeaponComponents
        {
            get { return _weaponComponents; }
        }

        public WeaponAnimationType AnimationType
        {
            get { return _weaponAnimationType; }
        }
        
        public string ReloadSound { get; private set; }
    }
}
