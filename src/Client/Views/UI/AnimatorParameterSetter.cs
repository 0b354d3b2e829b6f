/*
 * Base for components that expose a single Animator parameter as a typed Value. Subclasses
 * implement Value by calling the serialized Animator with the serialized parameter name.
 */
using System;
using UnityEngine;

namespace Aftermath.Client.Views.UI
{
    public abstract class AnimatorParameterSetter<T> : MonoBehaviour
    {
        [SerializeField]
        private Animator _animator;
        [SerializeField]
        private String _patrameterName;

        public abstract T Value { get; set; }

        protected Animator Animator
        {
            get { return _animator; }
        }

        protected string ParameterName
        {
            get { return _patrameterName; }
        }
    }
}
