/*
 * Every condition shown derives from this base. The explicit ICondition.IsCompleted runs the
 * subclass's CheckOnCompleted and then passes the result through ApplyIsRevert, which negates it
 * when IsRevert is set.
 */
using Aftermath.Client.GamePlay.Hints.Interfaces;

namespace Aftermath.Client.GamePlay.Hints.Conditions
{
    public abstract class BaseCondition : ICondition
    {
        bool ICondition.IsRevert { get; set; }

        bool ICondition.IsCompleted(IHintContext context)
        {
            return ApplyIsRevert(CheckOnCompleted(context));
        }

        protected abstract bool CheckOnCompleted(IHintContext context);

        protected bool ApplyIsRevert(bool result)
        {
            // IsRevert is implemented explicitly, so it can only be read through the ICondition
            // cast.
            var condition = (ICondition)this;

            if (condition.IsRevert)
            {
                result = !result;
            }

            return result;
        }
    }
}
