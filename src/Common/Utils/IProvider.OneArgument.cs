/*
 * One-argument provider; the parameter type comes first here and the result type last.
 */
namespace Aftermath.Common.Utils {
    public interface IProvider<in TParam, out T> {
        T Get(TParam param);
    }
}
