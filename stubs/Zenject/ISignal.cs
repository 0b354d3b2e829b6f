// Stand-in for Zenject's old ISignal interfaces (a signal without and with a parameter).
namespace Zenject
{
    public interface ISignal
    {
    }

    public interface ISignal<TParam>
    {
    }
}
