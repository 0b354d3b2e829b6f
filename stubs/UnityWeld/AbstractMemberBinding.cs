// Stand-in for UnityWeld's UnityWeld.Binding.AbstractMemberBinding: the base of every binding
// component. It connects on Start (by then the view model has been handed to its provider),
// again on each re-enable, and disconnects when disabled.
using System;
using UnityEngine;
using UnityWeld.Binding.Internal;

namespace UnityWeld.Binding
{
    public abstract class AbstractMemberBinding : MonoBehaviour
    {
        private bool _started;

        public abstract void Connect();

        public abstract void Disconnect();

        /// <summary>
        /// Drops the current connection and connects again to whatever view model is there now.
        /// </summary>
        public void Init()
        {
            Disconnect();
            Connect();
        }

        protected virtual void Start()
        {
            _started = true;
            Init();
        }

        protected virtual void OnEnable()
        {
            if (_started)
            {
                Init();
            }
        }

        protected virtual void OnDisable()
        {
            Disconnect();
        }

        /// <summary>
        /// An end point on the view model named by "Type.Property" (or a bare "Property", which
        /// takes the nearest view model). The view model comes from the nearest IViewModelProvider
        /// on this object or above it, other than this binding, whose type name matches.
        /// </summary>
        protected PropertyEndPoint MakeViewModelEndPoint(string viewModelPropertyName, string adapterTypeName,
            AdapterOptions adapterOptions)
        {
            string typeName, propertyName;
            TypeResolver.SplitMemberReference(viewModelPropertyName, out typeName, out propertyName);

            var viewModel = FindViewModel(typeName);
            return new PropertyEndPoint(viewModel, propertyName, TypeResolver.CreateAdapter(adapterTypeName),
                adapterOptions, "view-model", this);
        }

        /// <summary>
        /// An end point on a component of this object named by "ComponentType.property".
        /// </summary>
        protected PropertyEndPoint MakeViewEndPoint(string viewPropertyName, string adapterTypeName,
            AdapterOptions adapterOptions)
        {
            string typeName, propertyName;
            TypeResolver.SplitMemberReference(viewPropertyName, out typeName, out propertyName);

            return new PropertyEndPoint(FindViewComponent(typeName), propertyName, TypeResolver.CreateAdapter(adapterTypeName),
                adapterOptions, "view", this);
        }

        /// <summary>
        /// The component of this object of that type name.
        /// </summary>
        protected Component FindViewComponent(string typeName)
        {
            foreach (var component in GetComponents<Component>())
            {
                if (component != null && TypeResolver.IsOfTypeNamed(component, typeName))
                {
                    return component;
                }
            }
            throw new InvalidOperationException(string.Format("No component '{0}' on '{1}' for a view end point",
                typeName, gameObject.name));
        }

        protected object FindViewModel(string typeName)
        {
            for (var current = transform; current != null; current = current.parent)
            {
                foreach (var provider in current.GetComponents<IViewModelProvider>())
                {
                    if (ReferenceEquals(provider, this))
                    {
                        continue;
                    }

                    var viewModel = provider.GetViewModel();
                    if (typeName == null || provider.GetViewModelTypeName() == typeName ||
                        (viewModel != null && TypeResolver.IsOfTypeNamed(viewModel, typeName)))
                    {
                        return viewModel;
                    }
                }
            }

            throw new InvalidOperationException(string.Format("No view model '{0}' found for binding on '{1}'",
                typeName, gameObject.name));
        }
    }
}
