namespace Aftermath.Common.ConfigParams.Map.Packing
{
    /// <summary>
    /// Gives the JSON text of a map by its name.
    /// </summary>
    public interface IJsonMapProvider
    {
        string Get(string mapName);
    }
}
