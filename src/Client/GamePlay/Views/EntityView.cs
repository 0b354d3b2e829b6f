/*
 * Base for entity views that exposes the component's own transform and game object through virtual
 * properties that subclasses can override.
 */
using UnityEngine;

namespace Aftermath.Client.GamePlay.Views
{
    /// <inheritdoc cref="IEntityView"/>
    public abstract class EntityView : MonoBehaviour, IEntityView
    {
        public virtual Transform Transform
        {
            get { return transform; }
        }

        public virtual GameObject GameObject
        {
            get { return gameObject; }
        }
    }
}
