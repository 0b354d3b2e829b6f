/*
 * Float tracker that builds its accessor lazily from the serialized Animator and parameter name.
 * After the base untyped ValueChanged event, it raises a typed ValueChangedArg event that carries
 * the new value.
 */
using System.Diagnostics;
using UnityEngine;
using UnityEngine.Events;

namespace Aftermath.Client.Views.UI.AnimatorSetters
{
    public sealed class AnimatorFloatParameterTracker : AnimatorParameterTracker<float>
    {
        [System.Serializable]
        public sealed class ValueChangedArgEvent : UnityEvent<float> { }

        private AnimatorFloatParameterAccessor _accessor;

        public ValueChangedArgEvent ValueChangedArg;

        protected override IAnimatorParameterAccessor<float> Accessor
        {
            get
            {
                // The object initializer sets Animator before ParameterName, which the accessor's
                // hash lookup requires. The accessor is created on first use and reused afterward.
                return _accessor ?? (_accessor = new AnimatorFloatParameterAccessor
                {
                    Animator = Animator,
                    ParameterName = ParameterName,
                });
            }
        }

        protected override void Update()
        {
            base.Update();
        }

        protected override void OnValueChanged()
        {
            base.OnValueChanged();

            if (ValueChangedArg != null)
            {
                ValueChangedArg.Invoke(Value);
            }
        }

        /// <summary>
        /// Calls to this method are compiled in only when UNITY_EDITOR is defined.
        /// </summary>
        [Conditional("UNITY_EDITOR")]
        private void UpdateParameterName()
        {
            Accessor.ParameterName = ParameterName;
        }
    }
}
