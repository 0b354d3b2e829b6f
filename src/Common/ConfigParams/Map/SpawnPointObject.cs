using Volatile;

namespace Aftermath.Common.ConfigParams.Map
{
    /// <summary>
    /// A team's spawn area: Position is its centre, Size its extent, TeamId the team entity's id.
    /// </summary>
    public sealed class SpawnPointObject : MapObject
    {
        public uint TeamId;
        public Vector2 Size;

        public SpawnPointObject(Vector2 position, uint teamId, Vector2 size)
            : base(MapObjectType.SpawnPoint, position)
        {
            TeamId = teamId;
            Size = size;
        }
    }
}
