/*
 * A gameplay system driven by Tick calls that carry game tick data.
 */
namespace Aftermath.Client.GamePlay.Core.GameTickSystems
{
    public interface IGameTickSystem
    {
        void Tick(GameTickData gameTickData);
    }
}
