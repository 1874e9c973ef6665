/*
 * Contract for the hidden-objects part of the round summary screen. Init takes the old symbol
 * balance, the total of won symbols and the item models. The async members and the returned
 * balance action let the caller order the reveal steps.
 */
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Bingo.RoomModules.HiddenObjects.Common.Models;
using BB.Assets;
using Monosyne.Actions;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.HiddenObjects.RoundSummary.Views
{
    interface IHiddenObjectsSummaryView: IContentView, IRoundSummaryPartialView
    {
        void Init(int oldSymbolBalance, int totalWinSymbols, HiddenObjectsItemModel[] items);
        Task ShowAsync(int itemCount);
        AbstractAction GetIncreaseBalanceAction(int oldSymbolBalance, int newSymbolBalance);
        Task ShowLevelAvailabilityAsync(bool isAvailable);
    }
}
