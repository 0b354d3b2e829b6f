/*
 * Reads and writes one Animator float parameter through its name hash, which the ParameterName
 * setter finds among the Animator's parameters. Animator must be assigned before ParameterName,
 * because the setter enumerates Animator.parameters.
 */
using UnityEngine;

namespace Aftermath.Client.Views.UI.AnimatorSetters
{
    public sealed class AnimatorFloatParameterAccessor : IAnimatorParameterAccessor<float>
    {
        private string _parameterName;
        private int _parameterNameHash;

        public Animator Animator { get; set; }

        public string ParameterName
        {
            get { return _parameterName; }
            set
            {
                // Repeating the same name skips the lookup. If no parameter has the new name, the
                // hash keeps its previous value, which is 0 before any match.
                if (_parameterName != value)
                {
                    _parameterName = value;

                    foreach (var parameter in Animator.parameters)
                    {
                        if (parameter.name == _parameterName)
                        {
                            _parameterNameHash = parameter.nameHash;
                        }
                    }
                }
            }
        }

        public void SetValue(float value)
        {
            Animator.SetFloat(_parameterNameHash, value);
        }

        public float GetValue()
        {
            return Animator.GetFloat(_parameterNameHash);
        }
    }
}
