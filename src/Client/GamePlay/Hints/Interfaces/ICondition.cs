/*
 * A hint condition evaluated against a hint context, with an IsRevert flag.
 */
namespace Aftermath.Client.GamePlay.Hints.Interfaces
{
    public interface ICondition
    {
        bool IsRevert { get; set; }

        bool IsCompleted(IHintContext context);
    }
}
