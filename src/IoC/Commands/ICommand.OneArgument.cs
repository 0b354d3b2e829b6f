/*
 * IoC command run with one argument, contravariant in its type.
 */
namespace Aftermath.IoC.Commands {
    public interface ICommand<in TArg> {
        void Execute(TArg arg);
    }
}
