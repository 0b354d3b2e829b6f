/*
 * Indexes the scene's beacon views by BeaconName at construction and returns them by name.
 */
using Aftermath.Client.GamePlay.Views;
using Aftermath.Common.Utils;
using System.Collections.Generic;

namespace Aftermath.Client.GamePlay.Providers
{
    public sealed class BeaconViewProvider : IProvider<string, BeaconView>
    {
        private readonly Dictionary<string,BeaconView> _views = new Dictionary<string, BeaconView>();

        public BeaconViewProvider()
        {
            var all = UnityEngine.Object.FindObjectsOfType<BeaconView>();
            foreach (var beacon in all)
            {
                // Assigning through the indexer means a later beacon with a duplicate name
                // replaces the earlier one instead of throwing.
                _views[beacon.BeaconName] = beacon;
            }
        }

        public BeaconView Get(string name)
        {
            // Throws KeyNotFoundException for a name that was not found at construction.
            return _views[name];
        }
    } 
}
