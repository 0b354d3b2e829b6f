/*
 * Zero-argument provider of a T, covariant in T.
 */
namespace Aftermath.Common.Utils {
    public interface IProvider<out T> {
        T Get();
    }
}
