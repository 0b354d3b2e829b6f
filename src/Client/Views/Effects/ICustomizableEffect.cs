/*
 * Exposes an effect's parameters; covariant, and limited to reference-type parameter objects.
 */
namespace Aftermath.Client.Views.Effects {
    public interface ICustomizableEffect<out TParameters>where TParameters : class {
        TParameters Parameters { get; }
    }
}
