/*
 * A single Unpack step that takes the whole GameState.
 */
namespace Aftermath.Common.ConfigParams {
    public interface IDataUnpacker {
        void Unpack(GameState gameState);
    }
}
