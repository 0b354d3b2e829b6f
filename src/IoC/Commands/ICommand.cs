/*
 * IoC command run with no arguments.
 */
namespace Aftermath.IoC.Commands {
    public interface ICommand {
        void Execute();
    }
}
