/*
 * Specifies a round summary progress view with announce and additional-reward placeholders. It has
 * awaitable show, show-with-progress, hide and boost-progress animations, and synchronous setters
 * for the mode index, progress and boost progress. Reward placeholders are looked up by total
 * reward amount and placeholder index.
 */
using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using ContentSystem.Scenes;
using Monosyne.Scene.V3;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Thanksgiving.RoundSummary.Views
{
    internal interface IThanksgivingSummaryProgressView : IRoundSummaryPartialView, IContentView, IDisposableOwner
    {
        ContainerNode AnnouncePlaceholder { get; }

        ContainerNode AnnounceAdditionalRewardPlaceholder { get; }

        Task ShowAsync();

        Task ShowWithProgressAsync();

        Task HideAsync();

        Task ShowBoostProgressAsync();

        void SetMode(int index);

        void SetProgress(int progress);

        void SetBoostProgress(int boostProgress);

        ContainerNode GetRewardPlaceholder(int rewardsTotalAmount, int rewardPlaceholderIndex);
    }
}
