/*
 * Base for systems: each one must implement Execute over the whole game state, while the avatar
 * overload does nothing unless overridden.
 */
namespace Aftermath.Common.ECS
{
    public abstract class ExecutableSystem
    {
        public abstract void Execute(GameState gs);

        public virtual void Execute(GameState gs, uint avatarId)
        {
            
        }
    }
}
