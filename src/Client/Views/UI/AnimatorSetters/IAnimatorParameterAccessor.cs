/*
 * Typed get and set of one named parameter on a Unity Animator.
 */
using UnityEngine;

namespace Aftermath.Client.Views.UI.AnimatorSetters {
    public interface IAnimatorParameterAccessor<T> {
        Animator Animator { get; set; }
        string ParameterName { get; set; }
        void SetValue(T value);
        T GetValue();
    }
}
