// Stand-in for the engine side of Zenject's binder chain: resources, scriptable objects, prefabs,
// new game objects and scene lookups.
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Zenject
{
    public partial class ConcreteIdBinderGeneric<TContract>
    {
        private Func<InjectContext, Transform> _parent;

        /// <summary>The resource itself: a prefab's component of the concrete type, or the asset.</summary>
        public ConcreteIdBinderGeneric<TContract> FromResource(string resourcePath)
        {
            Info.Creator = (context, concrete) =>
            {
                var resource = Resources.Load(resourcePath);
                if (resource == null)
                {
                    throw new ZenjectException("Could not find resource '" + resourcePath + "'");
                }
                var gameObject = resource as GameObject;
                if (gameObject != null && typeof(Component).IsAssignableFrom(concrete))
                {
                    return gameObject.GetComponent(concrete);
                }
                return resource;
            };
            Info.SingleKey = concrete => "resource:" + resourcePath + ":" + concrete;
            return this;
        }

        /// <summary>The scriptable object asset itself, shared by every binding of the path.</summary>
        public ConcreteIdBinderGeneric<TContract> FromScriptableObjectResource(string resourcePath)
        {
            Info.Creator = (context, concrete) => LoadScriptableObject(resourcePath, concrete);
            Info.SingleKey = concrete => "scriptable:" + resourcePath;
            return this;
        }

        /// <summary>A copy of the scriptable object asset, injected.</summary>
        public ConcreteIdBinderGeneric<TContract> FromNewScriptableObjectResource(string resourcePath)
        {
            Info.Creator = (context, concrete) =>
            {
                var copy = Object.Instantiate(LoadScriptableObject(resourcePath, concrete));
                context.Container.Inject(copy);
                return copy;
            };
            Info.SingleKey = concrete => "new scriptable:" + resourcePath;
            return this;
        }

        private static ScriptableObject LoadScriptableObject(string resourcePath, Type concrete)
        {
            var asset = Resources.Load(resourcePath, concrete) as ScriptableObject;
            if (asset == null)
            {
                throw new ZenjectException("Could not find scriptable object resource '" + resourcePath + "' of type " + concrete);
            }
            return asset;
        }

        /// <summary>
        /// One new injected instance of the prefab per binding scope (AsSingle shares it across
        /// every contract bound to the same prefab); each contract gets its component.
        /// </summary>
        public ConcreteIdBinderGeneric<TContract> FromComponentInNewPrefabResource(string resourcePath)
        {
            Info.Creator = (context, concrete) =>
                context.Container.InstantiatePrefabResource(resourcePath, _parent == null ? null : _parent(context));
            Info.SingleKey = concrete => "prefab:" + resourcePath;
            Info.Select = (raw, type) =>
            {
                var component = ((GameObject) raw).GetComponentInChildren(type, true);
                if (component == null)
                {
                    throw new ZenjectException("Prefab resource '" + resourcePath + "' has no component of type " + type);
                }
                return component;
            };
            return this;
        }

        public ConcreteIdBinderGeneric<TContract> UnderTransform(Func<InjectContext, Transform> parent)
        {
            _parent = parent;
            return this;
        }

        /// <summary>Parents new objects under the root game object of that name, made on first use.</summary>
        public ConcreteIdBinderGeneric<TContract> UnderTransformGroup(string groupName)
        {
            _parent = context =>
            {
                var group = GameObject.Find(groupName);
                if (group == null)
                {
                    group = new GameObject(groupName);
                }
                return group.transform;
            };
            return this;
        }

        public ConcreteIdBinderGeneric<TContract> FromNewComponentOnNewGameObject()
        {
            Info.Creator = (context, concrete) => context.Container.InstantiateComponentOnNewGameObject(concrete);
            Info.SingleKey = concrete => concrete;
            return this;
        }

        /// <summary>The first component of the concrete type found among the live scene objects.</summary>
        public ConcreteIdBinderGeneric<TContract> FromComponentInHierarchy()
        {
            Info.Creator = (context, concrete) =>
            {
                var component = Object.FindObjectOfType(concrete);
                if (component == null)
                {
                    throw new ZenjectException("Could not find a component of type " + concrete + " in the hierarchy");
                }
                return component;
            };
            Info.SingleKey = concrete => "hierarchy:" + concrete;
            return this;
        }
    }
}
