/*
 * A hint with an id, a place, and condition groups for appearance, disappearance and mastery.
 * CanShow, CanHide and MasteryReached are the matching checks against a context.
 */
namespace Aftermath.Client.GamePlay.Hints.Interfaces
{
    public interface IHint
    {
        string Id { get; }

        IConditionsGroup AppearanceConditions { get; }

        IConditionsGroup DesappearanceConditions { get; }

        IConditionsGroup MasteryConditions { get; }

        HintPlace HintPlace { get; }
        
        bool CanShow(IHintContext context);
        
        bool CanHide(IHintContext context);

        bool MasteryReached(IHintContext context);
    }
}
