/*
 * Round-summary partial view that takes a mode index and asynchronously shows progress for a given
 * balls count.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomModules.WomenSoccer.RoundSummary.Views;

internal interface IWomenSoccerSummaryProgressView : IRoundSummaryPartialView, IContentView, IDisposableOwner
{
    void SetMode(int index);
    Task ShowProgressAsync(int ballsCount);
}
