// Stand-in for Zenject's old SignalFromBinder<THandler>: AsSingle makes every firing use one
// handler object instead of a new one each time.
namespace Zenject
{
    public class SignalFromBinder<THandler>
    {
        private readonly SignalHandler _handler;

        internal SignalFromBinder(SignalHandler handler)
        {
            _handler = handler;
        }

        public void AsSingle()
        {
            _handler.IsSingle = true;
        }

        public void AsTransient()
        {
            _handler.IsSingle = false;
        }
    }
}
