/*
 * Round summary part for scratch cards that is given won points, old and new totals and item
 * models, and is shown with animation.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Bingo.RoomModules.ScratchCards.Common.Models;
using Monosyne;
using Monosyne.Actions;

namespace BB.Bingo.RoomModules.ScratchCards.RoundSummary
{
    internal interface IScratchCardsSummaryAnimView : IRoundSummaryPartialView
    {
        /// <summary>
        /// Receives the won points, the new and old point totals, and the item models the summary
        /// displays.
        /// </summary>
        void Init(int totalWonPoints, int newTotalPoints, int oldTotalPoints, ScratchCardsItemsModel[] items);
        Task ShowAsync(int itemCount);
    }
}
