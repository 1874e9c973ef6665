/*
 * Wraps the hammer egg summary scene. The constructor finds the state holder, the progress bar
 * placeholder and the rewards list placeholder by id, and turns the scene's "show_rewards" event
 * into ReadyToShowRewards. ShowAsync and HideAsync move the holder to its "show" and "hide"
 * states.
 */
using BB.Bingo.RoomBasis.RoundSummary.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Events;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Content;
using System;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Hammer.RoundSummary.Views
{
    internal class HammerEggRewardSummaryView : RoundSummaryPartialViewBase, IHammerEggRewardSummaryView
    {
        private readonly IControlComponentHolder _summaryStates;

        public HammerEggRewardSummaryView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _summaryStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("item_summary2");
            EggProgressBarPlaceholder = _rootNode.FindByIdAndVerify<ContainerNode>("meter2_idle");
            // Looked up with FindById rather than the verifying lookup used for the two nodes
            // above.
            RewardsListPlaceholder = _rootNode.FindById<ContainerNode>("rewards_list_ph");

            _rootNode.FindById<ContainerNode>("item_summary2")
                .AddEventHandler("show_rewards", (Event e) => ReadyToShowRewards());
        }

        /// <summary>
        /// Starts with an empty handler, so raising it from the scene event needs no null check
        /// even when nothing has subscribed.
        /// </summary>
        public event Action ReadyToShowRewards = () => { };
        public ContainerNode EggProgressBarPlaceholder { get; }
        public ContainerNode RewardsListPlaceholder { get; }

        public Task ShowAsync() => _summaryStates.ToStateAsync("show");

        public Task HideAsync() => _summaryStates.ToStateAsync("hide");
    }
}
