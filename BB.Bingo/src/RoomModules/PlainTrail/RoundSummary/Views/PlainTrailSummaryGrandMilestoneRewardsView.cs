/*
 * Binds the grand-milestone summary scene to its view interface. The "summary" component drives
 * states: SetMode selects "mode_{n}", so mode 2 gives "mode_2", and ShowAsync plays "show" and
 * completes when that transition does. The summary node's "show_rewards" scene event raises
 * ReadyToShowRewards, and the rewards list goes into the "rewards_list_ph" container.
 */
using System;
using BB.Bingo.RoomBasis.RoundSummary.Common;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.PlainTrail.RoundSummary.Views
{
    internal class PlainTrailSummaryGrandMilestoneRewardsView : RoundSummaryPartialViewBase,
        IPlainTrailSummaryGrandMilestoneRewardsView
    {
        private readonly IControlComponentHolder _viewStates;

        /// <summary>
        /// Starts with an empty handler so Invoke works when nothing is subscribed.
        /// </summary>
        public event Action ReadyToShowRewards = () => { };

        public PlainTrailSummaryGrandMilestoneRewardsView(ContainerNode rootNode,
            IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _viewStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("summary");

            // The event is bound on the same "summary" node whose component runs the show
            // transition.
            rootNode.FindByIdAndVerify<ContainerNode>("summary").AddEventHandler("show_rewards",
                _ => ReadyToShowRewards.Invoke());

            RewardsListPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("rewards_list_ph");
        }

        public ContainerNode RewardsListPlaceholder { get; }

        public void SetMode(int modeIndex)
        {
            _viewStates.ToState($"mode_{modeIndex}");
        }

        public System.Threading.Tasks.Task ShowAsync()
        {
            return _viewStates.ToStateAsync("show");
        }
    }
}
