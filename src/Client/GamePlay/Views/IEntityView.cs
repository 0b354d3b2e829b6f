/*
 * Gives access to an entity view's Unity transform and game object.
 */
using UnityEngine;

namespace Aftermath.Client.GamePlay.Views
{
    public interface IEntityView
    {
        Transform Transform { get; }
        GameObject GameObject { get; }
    }
}
