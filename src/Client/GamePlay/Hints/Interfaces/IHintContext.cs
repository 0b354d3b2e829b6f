/*
 * Mutable context passed to hint checks. It holds state models for appearance, disappearance,
 * mastery and helper hints, plus the current time, and every one of these can be set.
 */
using Aftermath.Client.GamePlay.Models.Hints;

namespace Aftermath.Client.GamePlay.Hints.Interfaces
{
    public interface IHintContext
    {
        AppearanceHintsStateModel AppearanceHintsStateModel { get; set; }
        DisappearanceHintsStateModel DisappearanceHintsStateModel { get; set; }
        MasteryHintsStateModel MasteryHintsStateModel { get; set; }
        HelperHintsModel HelperHintsModel { get; set; }
        int NowTime { get; set; }
    }
}
