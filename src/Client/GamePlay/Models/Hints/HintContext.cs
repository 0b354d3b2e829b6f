/*
 * Implements IHintContext through explicit interface properties, so the hint state models, the
 * helper model and NowTime can only be read or set through an IHintContext reference.
 */
using Aftermath.Client.GamePlay.Hints.Interfaces;

namespace Aftermath.Client.GamePlay.Models.Hints
{
    public class HintContext : IHintContext
    {
        AppearanceHintsStateModel IHintContext.AppearanceHintsStateModel { get; set; }
        DisappearanceHintsStateModel IHintContext.DisappearanceHintsStateModel { get; set; }
        MasteryHintsStateModel IHintContext.MasteryHintsStateModel { get; set; }
        HelperHintsModel IHintContext.HelperHintsModel { get; set; }
        int IHintContext.NowTime { get; set; }
    }
}
