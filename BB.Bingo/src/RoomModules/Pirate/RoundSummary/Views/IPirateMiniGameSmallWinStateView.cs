/*
 * The small-win summary state. It exposes a fly-rewards component, sets map progress from a value
 * and size, and shows and hides itself and the map asynchronously.
 */
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using System.Threading.Tasks;
namespace BB.Bingo.RoomModules.Pirate.RoundSummary.Views {
    public interface IPirateMiniGameSmallWinStateView : IRoundSummaryPartialView {
        IPirateRoundSummaryFlyRewardsComponent FlyRewardsComponent { get; }
        void SetMapProgress(int value, int size);
        Task ShowAsync();
        Task HideAsync();
        Task ShowMapAsync();
    }
}
