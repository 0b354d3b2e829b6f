/*
 * Exposes one Animator bool parameter, named in the inspector, as a Value property that reads and
 * writes the Animator directly by name.
 */
using System;
using UnityEngine;

namespace Aftermath.Client.Views.UI
{
    public sealed class AnimatorBoolParameterSetter : AnimatorParameterSetter<Boolean>
    {
        public override bool Value
        {
            get { return Animator.GetBool(ParameterName); }
            set { Animator.SetBool(ParameterName, value); }
        }
    }
}
