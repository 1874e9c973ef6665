using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using Monosyne.Actions;

namespace BB.Bingo.RoomModules.Pyramid.RoundSummary.Views
{
    /// <summary>
    /// Progress bar on the round summary. Values are whole percents. The increase, highlight and
    /// win animations come back as actions, so the caller composes their order.
    /// </summary>
    public interface IPyramidSummaryProgressView : IRoundSummaryPartialView
    {
        /// <summary>
        /// Устанавливает прогресс.
        /// </summary>
        /// <param name="currentProgressPercentValue">Текущий процент прогресса.</param>
        void SetProgress(int currentProgressPercentValue);

        /// <summary>
        /// Возвращает действие анимации увеличения прогресса
        /// </summary>
        /// <param name="endPercentValue">Конечное значение процента.</param>
        AbstractAction GetIncreaseAction(int endPercentValue);

        /// <summary>
        /// Возвращает действие анимации подсветки.
        /// </summary>
        AbstractAction GetHighlightAction();

        /// <summary>
        /// Возвращает действие анимации победы.
        /// </summary>
        AbstractAction GetWinAction();
    }
}
