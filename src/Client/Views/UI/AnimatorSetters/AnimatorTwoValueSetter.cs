/*
 * Base for components that expose two Animator parameters, possibly of different types, as
 * FirstValue and SecondValue. The Animator and both parameter names come from serialized fields,
 * and subclasses implement the two properties with them.
 */
using UnityEngine;

namespace Aftermath.Client.Views.UI.AnimatorSetters
{
    public abstract class AnimatorTwoValueSetter<T, T1> : MonoBehaviour
    {
        [SerializeField]
        private Animator _animator;
        [SerializeField]
        private string _firstPatrameterName;
        [SerializeField]
        private string _secondPatrameterName;

        public abstract T FirstValue { get; set; }

        public abstract T1 SecondValue { get; set; }

        protected Animator Animator
        {
            get { return _animator; }
        }

        protected string FirtsParameterName
        {
            get { return _firstPatrameterName; }
        }

        protected string SecondParameterName
        {
            get { return _secondPatrameterName; }
        }
    }
}
