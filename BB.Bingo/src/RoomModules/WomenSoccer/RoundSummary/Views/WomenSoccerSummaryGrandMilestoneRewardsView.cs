/*
 * Shows one grand milestone tier in the round summary. The "summary" node's states select the mode
 * and the tier, and ShowAsync plays "show". The scene's "show_rewards" event raises
 * ReadyToShowRewards, and at that point the caller can fill RewardsListPlaceholder.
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
    internal class WomenSoccerSummaryGrandMilestoneRewardsView : RoundSummaryPartialViewBase, IWomenSoccerSummaryGrandMilestoneRewardsView
    {
        /// <summary>
        /// The empty default delegate lets the event fire when nothing is subscribed.
        /// </summary>
        public event Action ReadyToShowRewards = () => { };

        public WomenSoccerSummaryGrandMilestoneRewardsView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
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

        public void SetTierNumber(int number)
        {
            // Tier 3 selects "tier_3", on the same holder that SetMode and ShowAsync use.
            _modStates.ToState(string.Format("tier_{0}", number));
        }

        public Task ShowAsync()
        {
            return _modStates.ToStateAsync("show");
        }
    }
}
