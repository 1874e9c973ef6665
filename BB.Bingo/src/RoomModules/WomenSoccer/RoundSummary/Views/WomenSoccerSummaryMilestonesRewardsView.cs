/*
 * Shows the milestone rewards part of the round summary. The mode and the boost look are set on
 * the "summary" states, and "show" is played asynchronously. The scene's "show_rewards" event
 * raises ReadyToShowRewards, and at that point rewards can be placed into RewardsListPlaceholder.
 */
using System;
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.RoundSummary.Common;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Events;
using Monosyne.Scene.V3;
using Monosyne.Scene.Components;

namespace BB.Bingo.RoomModules.WomenSoccer.RoundSummary.Views
{
    internal class WomenSoccerSummaryMilestonesRewardsView : RoundSummaryPartialViewBase, IWomenSoccerSummaryMilestonesRewardsView
    {
        /// <summary>
        /// The empty default delegate lets the event fire when nothing is subscribed.
        /// </summary>
        public event Action ReadyToShowRewards = () => { };

        public WomenSoccerSummaryMilestonesRewardsView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _modStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("summary");
            
            rootNode.FindByIdAndVerify<ContainerNode>("summary")
                .AddEventHandler("show_rewards", delegate(Event e)
                {
                    ReadyToShowRewards();
                });

            RewardsListPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("rewards_list_ph");
        }

        private readonly IControlComponentHolder _modStates;
        public ContainerNode RewardsListPlaceholder { get; }

        public void SetMode(int index)
        {
            _modStates.ToState(string.Format("mode_{0}", index));
        }

        public Task ShowAsync(bool withBoostActivated)
        {
            // The boost look is set before "show" starts: true selects "boost" and false selects
            // "no_boost".
            _modStates.ToState(withBoostActivated ? "boost" : "no_boost");
            return _modStates.ToStateAsync("show");
        }
    }
}
