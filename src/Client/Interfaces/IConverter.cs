/*
 * Generic one-way converter from TData to TResult.
 */
namespace Aftermath.Client.Interfaces
{
    public interface IConverter<out TResult, in TData>
    {
        TResult Convert(TData data);
    }
}
