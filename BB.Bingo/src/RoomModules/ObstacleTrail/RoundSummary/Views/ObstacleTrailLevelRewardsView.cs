/*
 * Shows the rewards of one reached level as a round-summary panel. SetLevel picks the tier visuals
 * and ShowAsync plays the "show" state. When the "summary" node's timeline emits "show_rewards",
 * ReadyToShowRewards fires so a caller can fill RewardsListPlaceholder at that moment.
 */
using BB.Bingo.RoomBasis.RoundSummary.Common;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Events;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.ObstacleTrail.RoundSummary.Views
{
    internal class ObstacleTrailLevelRewardsView : RoundSummaryPartialViewBase, IObstacleTrailLevelRewardsView
    {
        private readonly IControlComponentHolder _summaryStates;

        public ObstacleTrailLevelRewardsView(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager
            ) : base(rootNode, contentManager)
        {
            _summaryStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("summary");
            RewardsListPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("rewards_list_ph");
            // The handler sits on the same "summary" node whose states ShowAsync drives, so the
            // event comes from that show animation's timeline.
            rootNode.FindByIdAndVerify<ContainerNode>("summary").AddEventHandler("show_rewards", (Event _) =>
            {
                ReadyToShowRewards();
            });
        }
        
        public ContainerNode RewardsListPlaceholder { get; }

        /// <summary>
        /// Initialized with an empty delegate, so the handler can raise it with no subscribers and
        /// no null check.
        /// </summary>
        public event System.Action ReadyToShowRewards = delegate { };

        public void SetLevel(int level)
        {
            // For example, level 4 selects state "tier_4".
            _summaryStates.ToState($"tier_{level}");
        }

        public Task ShowAsync()
        {
            return _summaryStates.ToStateAsync("show");
        }
    }
}
