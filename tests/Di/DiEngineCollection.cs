using Xunit;

namespace Tests.Di
{
    /// <summary>The engine stand-in's loop, scenes, resources and player prefs are static: these tests run one at a time.</summary>
    [CollectionDefinition(Name)]
    public sealed class DiEngineCollection
    {
        public const string Name = "Di engine";
    }
}
