using Aftermath.Client.Signals.ApplicationSignals;
using Aftermath.IoC.Commands;
using static ResponseEnvelope.Types;

namespace Aftermath.Client.Commands.Authentification
{
    // Узнает причину по которой сервер отказал нам в авторизации, может переходит в окно апдейта клиента для примера
    public sealed class CheckServerAuthenticationFailReasonCommand : ICommand<Error>
    {
        private readonly IUnsupportedClientVersionAction _unsupportedClientAction;
        
        public CheckServerAuthenticationFailReasonCommand(IUnsupportedClientVersionAction unsupportedClientAction)
        {
            _unsupportedClientAction = unsupportedClientAction;
        }
        
        public void Execute(Error error)
        {
            // Only an unsupported client version leads anywhere. A null error, or any other
            // refusal reason, is ignored here.
            if (error != null && error.UnsupportedClientVersion != null) _unsupportedClientAction.Dispatch();
        }
    }
}
