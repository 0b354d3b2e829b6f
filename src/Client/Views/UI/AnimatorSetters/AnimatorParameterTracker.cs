/*
 * Mirrors one Animator parameter into a cached Value. Each Update reads the parameter through the
 * subclass-supplied Accessor and assigns it to Value. The Value setter ignores equal values;
 * otherwise it writes the value back to the Animator and calls OnValueChanged. Overrides of
 * OnValueChanged call the base so that ValueChanged keeps firing.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

namespace Aftermath.Client.Views.UI.AnimatorSetters
{
    [System.Serializable]
    public sealed class AnimatorParameterValueChangedEvent : UnityEvent { }

    public abstract class AnimatorParameterTracker<T> : MonoBehaviour where T : IComparable<T> // Implements IComparable because of: value.CompareTo(other)
    {
        [SerializeField]
        private Animator _animator;
        [SerializeField]
        private string _parameterName;

        public AnimatorParameterValueChangedEvent ValueChanged;

        private T _value;

        protected Animator Animator
        {
            get { return _animator; }
        }

        protected string ParameterName
        {
            get { return _parameterName; }
        }

        public T Value
        {
            get { return _value; }
            set
            {
                // CompareTo does an exact comparison, so any float difference counts as a change.
                // _value starts at default(T), so a parameter already at false or 0 raises no
                // event on the first frame.
                if (_value.CompareTo(value) == 0)
                {
                    return;
                }
                _value = value;

                Accessor.SetValue(_value);

                OnValueChanged();
            }
        }

        protected abstract IAnimatorParameterAccessor<T> Accessor { get; }

        protected virtual void Update()
        {
            // Runs every frame, so parameter changes made by transitions or other scripts raise
            // ValueChanged on the next frame.
            Value = Accessor.GetValue();
        }

        protected virtual void OnValueChanged()
        {
            if (ValueChanged != null)
            {
                ValueChanged.Invoke();
            }
        }
    }
}
