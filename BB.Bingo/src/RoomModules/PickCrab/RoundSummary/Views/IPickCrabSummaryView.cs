/*
 * A round summary part with one async step. It shows win rewards from a collection of item models
 * together with the won and total symbol counts.
 */
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Bingo.RoomModules.PickCrab.RoundSummary.Models;
using System.Collections.Generic;
using System.Threading.Tasks;
namespace BB.Bingo.RoomModules.PickCrab.RoundSummary.Views {
    internal interface IPickCrabSummaryView : IRoundSummaryPartialView {

        Task ShowWinRewardsAsync(
            IReadOnlyCollection<PickCrabItemsModel> items,
            int wonSymbols,
            int totalSymbols
        );
    }
}
