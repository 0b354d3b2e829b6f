/*
 * Signal that is dispatched with one argument, contravariant in its type.
 */
namespace Aftermath.IoC.Signals {

    public interface IAction<in TArg> {
        void Dispatch(TArg arg);
    }

}
