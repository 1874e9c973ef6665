/*
 * The tier-completion summary state. It exposes a fly-rewards component and a reward origin
 * container, takes the amount as text, and shows and hides asynchronously.
 */
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using Monosyne.Scene.V3;
using System.Threading.Tasks;
namespace BB.Bingo.RoomModules.Pirate.RoundSummary.Views {
    public interface IPirateMiniGameTierCompletionStateView : IRoundSummaryPartialView {
        IPirateRoundSummaryFlyRewardsComponent FlyRewardsComponent { get; }

        ContainerNode RewardOrigin { get; }

        void SetAmount(string amount);

        Task ShowAsync();

        Task HideAsync();
    }
}
