/*
 * Treats an entity as dead when it has no Health component.
 */
using Aftermath.Common.WorldState;

namespace Aftermath.Common.Extensions
{
    public static class EntityExtensions
    {
        public static bool IsDead(this Entity entity)
        {
            return entity.Health == null;
        }
    }
}
