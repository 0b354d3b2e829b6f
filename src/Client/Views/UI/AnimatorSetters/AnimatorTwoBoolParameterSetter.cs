/*
 * Exposes two Animator bool parameters, named in the inspector, as FirstValue and SecondValue.
 * Both properties read and write the Animator directly by name.
 */
using System;

namespace Aftermath.Client.Views.UI.AnimatorSetters
{
    public class AnimatorTwoBoolParameterSetter : AnimatorTwoValueSetter<Boolean, Boolean>
    {
        public override bool FirstValue
        {
            get { return Animator.GetBool(FirtsParameterName); }
            set { Animator.SetBool(FirtsParameterName, value); }
        }

        public override bool SecondValue
        {
            get { return Animator.GetBool(SecondParameterName); }
            set { Animator.SetBool(SecondParameterName, value); }
        }
    }
}
