// Stand-in for Zenject's IFactory interfaces (no argument up to three arguments).
namespace Zenject
{
    public interface IFactory<TValue>
    {
        TValue Create();
    }

    public interface IFactory<TParam1, TValue>
    {
        TValue Create(TParam1 param1);
    }

    public interface IFactory<TParam1, TParam2, TValue>
    {
        TValue Create(TParam1 param1, TParam2 param2);
    }

    public interface IFactory<TParam1, TParam2, TParam3, TValue>
    {
        TValue Create(TParam1 param1, TParam2 param2, TParam3 param3);
    }
}
