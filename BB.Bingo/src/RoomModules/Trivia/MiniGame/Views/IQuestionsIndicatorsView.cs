/*
 * Describes the questions indicators view, which receives its indicators as a read-only list of
 * lists and looks one up by number. It updates the indicators from the current tier number and
 * questions amount, and updates progress with the current tier's milestone views keyed by int. A
 * full-answered animation is awaitable.
 */
using BB.Assets;
using ContentSystem.Scenes;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Trivia.MiniGame.Views
{
    internal interface IQuestionsIndicatorsView : IContentView, IDisposableOwner
    {
        void SetIndicatorsViews(IReadOnlyList<IReadOnlyList<IQuestionIndicatorView>> views);

        IQuestionIndicatorView GetIndicatorByNumber(int number);

        void UpdateIndicators(int currentTierNumber, int questionsAmount);

        void UpdateIndicatorsProgress(int progress, IDictionary<int, IContentView> currentTierMilestonesViews);

        Task ShowFullAnsweredAnimationAsync();
    }
}
