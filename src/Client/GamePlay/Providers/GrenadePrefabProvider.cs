/*
 * Returns the grenade view prefab registered for a class name, exposed only as IEntityView. Get is
 * implemented explicitly, so it is reachable only through the IProvider<string, IEntityView>
 * interface. An unknown name throws KeyNotFoundException.
 */
using Aftermath.Client.GamePlay.Views;
using Aftermath.Common.Utils;
using System.Collections.Generic;

namespace Aftermath.Client.GamePlay.Providers
{
    public class GrenadePrefabProvider : IProvider<string, IEntityView>
    {
        private readonly Dictionary<string, GrenadeView> _visualConfig;

        public GrenadePrefabProvider(Dictionary<string, GrenadeView> visualConfig)
        {
            _visualConfig = visualConfig;
        }

        IEntityView IProvider<string, IEntityView>.Get(string className)
        {
            return _visualConfig[className];
        }
    }
}
