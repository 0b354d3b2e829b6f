/*
 * Gets shooting views per owner and weapon, maps a view back to its owner id, and reports shot
 * types.
 */
using Aftermath.Client.GamePlay.Views;
using Aftermath.Common.Utils;

namespace Aftermath.Client.GamePlay.Providers
{
    public interface IShootingViewProvider
    {
        IShootingView GetShootingView(uint ownerId, string weaponId);
        uint GetOwnerId(IShootingView view);
        ShotType GetShotType(string weaponId);
    }
}
