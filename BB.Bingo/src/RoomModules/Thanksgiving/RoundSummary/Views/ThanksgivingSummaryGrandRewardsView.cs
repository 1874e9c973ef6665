/*
 * Wraps the grand rewards node tree of the round-summary screen. It finds the show and hide state
 * holder and the announce placeholder by id when constructed. It resolves reward placeholders by
 * id for a given reward count. ShowAsync and HideAsync move the summary control to its "show" and
 * "hide" states.
 */
#nullable enable
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.RoundSummary.Common;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Thanksgiving.RoundSummary.Views
{
    internal class ThanksgivingSummaryGrandRewardsView : RoundSummaryPartialViewBase, IThanksgivingSummaryGrandMilestoneRewardsView
    {
        private readonly IControlComponentHolder _rewardsSummaryStates;

        public ThanksgivingSummaryGrandRewardsView(ContainerNode rootNode, 
            IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            // Both lookups use the null-forgiving operator, so the layout is expected to contain
            // these ids.
            _rewardsSummaryStates = rootNode.FindById<IControlComponentHolder>("grand_rewards_summary")!;
            AnnouncePlaceholder = _rootNode.FindById<ContainerNode>("announce_placeholder")!;
        }

        public ContainerNode AnnouncePlaceholder { get; }

        /// <summary>
        /// Builds the id from the total reward count and the slot index. For 3 rewards, slot 0 is
        /// "placeholder_3_0", so each reward count has its own set of slots.
        /// </summary>
        public ContainerNode GetRewardPlaceholder(int rewardsTotalAmount, int rewardPlaceholderIndex)
        {
            return _rootNode.FindById<ContainerNode>($"placeholder_{rewardsTotalAmount}_{rewardPlaceholderIndex}")!;
        }

        public Task ShowAsync()
        {
            return _rewardsSummaryStates.ToStateAsync("show");
        }

        public Task HideAsync()
        {
            return _rewardsSummaryStates.ToStateAsync("hide");
        }
    }
}
