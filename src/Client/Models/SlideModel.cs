/*
 * Refers to one slide by the path of its content prefab.
 */
namespace Aftermath.Client.Models
{
    public sealed class SlideModel
    {
        public string ContentPrefabPath;
    }
}
