/*
 * Two-argument provider; the result type parameter comes first.
 */
namespace Aftermath.Common.Utils {
    public interface IProvider<out TResult, in TArg1, in TArg2> {
        TResult Get(TArg1 arg1, TArg2 arg2);
    }
}
