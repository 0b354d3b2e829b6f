/*
 * ECS component contract: a Reset call and nothing more.
 */
namespace Aftermath.Common.ECS {
    public interface IComponent {
        void Reset();
    }
}
