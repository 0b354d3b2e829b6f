using System.Collections.Generic;
using Aftermath.Common.ConfigParams.Map;

/// <summary>
/// A map as its JSON holds it: the name and the objects placed on it. It stands in the global
/// namespace because Aftermath.Common.ConfigParams.Map is a namespace.
/// </summary>
public sealed class Map
{
    public string Name;
    public List<MapObject> Objects = new List<MapObject>();
}
