// Stand-in for Zenject's old SignalBinderWithId, returned by DeclareSignal.
namespace Zenject
{
    public class SignalBinderWithId
    {
    }
}
