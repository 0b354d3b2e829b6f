/*
 * Turns a Map from the global namespace into a packed string.
 */
namespace Aftermath.Common.ConfigParams.Map.Packing {
    public interface IMapPacker {
        string PackMap(global::Map map);
    }
}
