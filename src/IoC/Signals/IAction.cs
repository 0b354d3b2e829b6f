/*
 * Argument-free signal, fired through Dispatch.
 */
namespace Aftermath.IoC.Signals {
    public interface IAction {
        void Dispatch();
    }
}
