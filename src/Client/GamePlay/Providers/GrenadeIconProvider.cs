/*
 * Looks up a grenade icon sprite by grenade class in a dictionary supplied at construction. An
 * unknown class throws KeyNotFoundException.
 */
using Aftermath.Common.Utils;
using System.Collections.Generic;
using UnityEngine;

namespace Aftermath.Client.GamePlay.Providers
{
    public sealed class GrenadeIconProvider : IProvider<string, Sprite>
    {
        private readonly Dictionary<string, Sprite> _visualConfig;

        /// <summary>
        /// Keeps a reference to the passed dictionary, so later changes to it are visible to Get.
        /// </summary>
        public GrenadeIconProvider(Dictionary<string, Sprite> visualConfig)
        {
            _visualConfig = visualConfig;
        }

        public Sprite Get(string grenadeClass)
        {
            return _visualConfig[grenadeClass];
        }
    }
}
