/*
 * Empty model passed to the splash window.
 */
namespace Aftermath.Client.Models
{
    public sealed class SplashWindowModel
    { }
}
