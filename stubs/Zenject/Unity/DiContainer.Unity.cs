// Stand-in for the engine side of Zenject's DiContainer: components and scriptable objects are
// made through the engine, prefabs are instantiated inactive, injected, then activated.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Zenject
{
    public partial class DiContainer
    {
        /// <summary>
        /// Engine objects are not built with constructors: a scriptable object is created by the
        /// engine, a component gets a new inactive game object; both are injected (the object is
        /// then activated); any other type is left to the constructor.
        /// </summary>
        partial void InstantiateUnityObject(Type concreteType, List<TypeValuePair> args, ref object instance)
        {
            if (typeof(ScriptableObject).IsAssignableFrom(concreteType))
            {
                var scriptableObject = ScriptableObject.CreateInstance(concreteType);
                InjectMembers(scriptableObject, concreteType, args);
                instance = scriptableObject;
            }
            else if (typeof(Component).IsAssignableFrom(concreteType))
            {
                var gameObject = new GameObject(concreteType.Name);
                gameObject.SetActive(false);
                var component = gameObject.AddComponent(concreteType);
                InjectMembers(component, concreteType, args);
                gameObject.SetActive(true);
                if (_parent == null) Object.DontDestroyOnLoad(gameObject); // the project context's objects outlive the scenes
                instance = component;
            }
        }

        public void InjectGameObject(GameObject gameObject)
        {
            foreach (var behaviour in gameObject.GetComponentsInChildren<MonoBehaviour>(true))
            {
                if (behaviour != null)
                {
                    Inject(behaviour);
                }
            }
        }

        /// <summary>Instantiates the prefab under the parent while inactive, injects it, then restores its active state.</summary>
        public GameObject InstantiatePrefab(GameObject prefab, Transform parent)
        {
            var wasActive = prefab.activeSelf;
            prefab.SetActive(false);
            GameObject instance;
            try
            {
                instance = parent != null ? Object.Instantiate(prefab, parent) : Object.Instantiate(prefab);
            }
            finally
            {
                prefab.SetActive(wasActive);
            }
            instance.name = prefab.name;
            if (parent == null && _parent == null) Object.DontDestroyOnLoad(instance); // as under the project context
            InjectGameObject(instance);
            instance.SetActive(wasActive);
            return instance;
        }

        public GameObject InstantiatePrefabResource(string resourcePath, Transform parent)
        {
            var prefab = Resources.Load(resourcePath) as GameObject;
            if (prefab == null)
            {
                throw new ZenjectException("Could not find prefab resource '" + resourcePath + "'");
            }
            return InstantiatePrefab(prefab, parent);
        }

        internal Component InstantiateComponentOnNewGameObject(Type componentType)
        {
            object instance = null;
            InstantiateUnityObject(componentType, new List<TypeValuePair>(), ref instance);
            return (Component) instance;
        }
    }
}
