// Stand-in for UnityWeld's UnityWeld.Binding.EventBinding: calls a view-model method whenever a UnityEvent of a
// view component on this object is invoked.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityWeld.Binding.Internal;

namespace UnityWeld.Binding
{
    public class EventBinding : AbstractMemberBinding
    {
        /// <summary>
        /// "ComponentType.eventField" of a component on this object (a public or serialized UnityEvent field).
        /// </summary>
        public string ViewEventName;

        /// <summary>
        /// "ViewModelType.Method" (or a bare "Method" of the nearest view model): a method without parameters.
        /// </summary>
        public string ViewModelMethodName;

        private UnityEvent _event;
        private UnityAction _call;

        public override void Connect()
        {
            string viewTypeName, eventName, viewModelTypeName, methodName;
            TypeResolver.SplitMemberReference(ViewEventName, out viewTypeName, out eventName);
            TypeResolver.SplitMemberReference(ViewModelMethodName, out viewModelTypeName, out methodName);

            var viewModel = FindViewModel(viewModelTypeName);
            if (viewModel == null)
            {
                return;
            }
            var method = viewModel.GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.Instance, null, Type.EmptyTypes, null);
            var view = FindViewComponent(viewTypeName);
            var field = view.GetType().GetField(eventName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            if (method == null || field == null)
            {
                throw new InvalidOperationException(string.Format("No method '{0}' or event '{1}' for binding on '{2}'",
                    ViewModelMethodName, ViewEventName, gameObject.name));
            }

            _event = (UnityEvent) field.GetValue(view);
            _call = () => method.Invoke(viewModel, null);
            _event.AddListener(_call);
        }

        public override void Disconnect()
        {
            if (_event != null)
            {
                _event.RemoveListener(_call);
                _event = null;
            }
        }
    }
}
