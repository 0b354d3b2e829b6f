/*
 * Effect whose state is set and read through one float, Progerss.
 */
namespace Aftermath.Client.Views.Effects
{
    public interface IProgressEffect
    {
        float Progerss { get; set; }
    }
}
