/*
 * A model class with no fields or members at all.
 */
namespace Aftermath.Client.Models
{
    public sealed class EmptyModel
    {
    }
}
