/*
 * Turns a match score model into kill counts, a balance fraction and win, lose or draw flags for
 * the score view. UpdateModel computes the two kill totals through ScoreModel extension methods
 * and derives everything else from those totals. It then raises one batched change that also
 * covers the two computed properties.
 */
using Aftermath.Client.GamePlay.Models;
using Aftermath.Client.GamePlay.Models.Extensions;
using Aftermath.IoC.View;
using UnityWeld.Binding;
using Zenject;

namespace Aftermath.Client.Presentation.ViewModels
{
    [Binding]
    public sealed class ScoreViewModel : ViewModel<ScoreModel>
    {
        /// <summary>
        /// Neutral balance of 0.5, used before any model arrives and when neither side has kills.
        /// </summary>
        private const float Equal = 0.5f;

        public ScoreViewModel()
        {
            Balance = Equal;
        }

        [Binding]
        public int KilledByTeammates { get; private set; }

        [Binding]
        public int KilledByOpponents { get; private set; }

        [Binding]
        public float Balance { get; private set; }

        [Binding]
        public bool Draw { get; private set; }

        [Binding]
        public bool Lose { get; private set; }

        [Binding]
        public bool Win { get; private set; }

        [Binding]
        public bool WinOrDraw => Win || Draw;

        [Binding]
        public bool LoseOrDraw => Lose || Draw;

        public override void UpdateModel(ScoreModel model)
        {
            base.UpdateModel(model);

            // The extension results are cast to int; everything below works on these stored
            // counts.
            KilledByTeammates = (int) model.ComputeKilledByTeammates();
            KilledByOpponents = (int) model.ComputeKilledByOpponents();
            // Must come after both counts are assigned, because it reads the properties.
            Balance = ComputeBalance(KilledByTeammates, KilledByOpponents);
            Win = KilledByTeammates > KilledByOpponents;
            Lose = KilledByTeammates < KilledByOpponents;
            // Draw is true exactly when the counts are equal, including 0 to 0.
            Draw = !(Win || Lose);

            // WinOrDraw and LoseOrDraw have no setters, so their changes are only announced by
            // being listed here.
            OnPropertiesChanged(nameof(KilledByTeammates)
                              , nameof(KilledByOpponents)
                              , nameof(Balance)
                              , nameof(Draw)
                              , nameof(Lose)
                              , nameof(Win)
                              , nameof(WinOrDraw)
                              , nameof(LoseOrDraw));
        }

        private static float ComputeBalance(int killedByTeammates, int killedByOpponents)
        {
            var total = killedByTeammates + killedByOpponents;

            // The teammates' share of all kills. Example: 3 and 1 give 3 / 4 = 0.75. With 0 and 0
            // the Equal value is returned instead of dividing by zero.
            return total == 0 ? Equal : (float) killedByTeammates / (killedByTeammates + killedByOpponents);
        }

        public class Factory : Factory<ScoreViewModel>
        {
        }
    }
}
