/*
 * Specifies a round summary partial view for grand milestone rewards. It has an announce
 * placeholder container, picks reward placeholders by total reward count and placeholder index,
 * and shows or hides asynchronously.
 */
using BB.Assets;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using ContentSystem.Scenes;
using Monosyne.Scene.V3;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Thanksgiving.RoundSummary.Views
{
    internal interface IThanksgivingSummaryGrandMilestoneRewardsView : IRoundSummaryPartialView, IContentView, IDisposableOwner
    {
        ContainerNode AnnouncePlaceholder { get; }

        ContainerNode GetRewardPlaceholder(int rewardsTotalAmount, int rewardPlaceholderIndex);

        Task ShowAsync();

        Task HideAsync();
    }
}
