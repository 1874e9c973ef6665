/*
 * A round summary part that also takes piggy data and plays a lose-cards animation driven by the
 * bingo info.
 */
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Bingo.RoomModules.Piggy.Common.Models;
using BB.Features.Piggy.Common.Views;
using System.Threading.Tasks;
namespace BB.Bingo.RoomModules.Piggy.RoundSummary.Views {
    internal interface IPiggyRoundSummaryAnimationView : IRoundSummaryPartialView, IPiggyDataContentView {

        Task ShowLoseCardsAnimationAsync(PiggyBingoInfo bingoInfo);
    }
}
