/*
 * Creates shooting views per weapon id and reports whether a weapon's shot loops or fires once.
 */
using Aftermath.Client.GamePlay.Views;
using Aftermath.Common.Utils;

namespace Aftermath.Client.GamePlay.Providers
{
    public interface IShootingViewFactory
    {
        IShootingView CreateShootingView(string weaponId);
        ShotType GetShotType(string weaponId);
    }
}
