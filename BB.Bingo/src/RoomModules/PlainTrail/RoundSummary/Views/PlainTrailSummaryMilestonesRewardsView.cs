/*
 * Binds the milestones summary scene to its view interface. The "summary" component drives the
 * states: SetMode switches to "mode_{n}", for example "mode_0" for index 0, and ShowAsync runs
 * "show" as an awaitable transition. The "show_rewards" event on the summary node raises
 * ReadyToShowRewards, and rewards are listed inside "rewards_list_ph".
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
    internal class PlainTrailSummaryMilestonesRewardsView : RoundSummaryPartialViewBase,
        IPlainTrailSummaryMilestonesRewardsView
    {
        private readonly IControlComponentHolder _viewStates;

        /// <summary>
        /// The empty default handler keeps Invoke from failing when no listener is attached.
        /// </summary>
        public event Action ReadyToShowRewards = () => { };

        public PlainTrailSummaryMilestonesRewardsView(ContainerNode rootNode, IHierarchicContentManager contentManager) :
            base(rootNode, contentManager)
        {
            _viewStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("summary");

            // The scene raises "show_rewards" on the "summary" node during its show animation.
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
