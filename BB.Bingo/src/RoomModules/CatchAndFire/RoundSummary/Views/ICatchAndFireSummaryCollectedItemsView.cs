/*
 * Declares the collected items summary, a round summary part with a mode, a collected items count
 * and an awaitable show.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomModules.CatchAndFire.RoundSummary.Views
{
    internal interface ICatchAndFireSummaryCollectedItemsView : IRoundSummaryPartialView, IContentView, IDisposableOwner
    {
        void SetMode(int index);
        void SetCollectedItemsCount(int collectedItemsCount);
        Task ShowAsync();
    }
}
