/*
 * Shows completed-obstacle rewards as a round-summary panel without tier selection. ShowAsync
 * plays "show" on the summary node, and that node's "show_rewards" timeline event raises
 * ReadyToShowRewards so the caller can populate RewardsListPlaceholder.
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
    internal class ObstacleTrailObstacleRewardsView : RoundSummaryPartialViewBase, IObstacleTrailObstacleRewardsView
    {
        private readonly IControlComponentHolder _summaryStates;

        public ObstacleTrailObstacleRewardsView(
            ContainerNode rootNode,
            IHierarchicContentManager contentManager
            ) : base(rootNode, contentManager)
        {
            // The "summary" node is looked up as a ControlNode to drive states, and looked up
            // again below as a ContainerNode to attach the event handler.
            _summaryStates = rootNode.FindByIdAndVerify<ControlNode>("summary");
            RewardsListPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("rewards_list_ph");
            rootNode.FindByIdAndVerify<ContainerNode>("summary").AddEventHandler("show_rewards", (Event _) =>
            {
                ReadyToShowRewards();
            });
        }

        public ContainerNode RewardsListPlaceholder { get; }

        /// <summary>
        /// Initialized with an empty delegate, so raising it needs no null check even when nothing
        /// has subscribed.
        /// </summary>
        public event System.Action ReadyToShowRewards = delegate { };

        public Task ShowAsync()
        {
            return _summaryStates.ToStateAsync("show");
        }
    }
}
