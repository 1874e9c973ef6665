/*
 * Binds the Balloons round-summary scene nodes: the "summary" node's "show_rewards" scene event is
 * turned into ReadyToShowRewards, and ShowAsync moves its control holder to the "show" state.
 */
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using System;
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.RoundSummary.Common;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;

namespace BB.Bingo.RoomModules.Balloons.RoundSummary.Views
{
    internal class BalloonsRoundSummaryView : RoundSummaryPartialViewBase, IBalloonsRoundRewardsView
    {
        /// <summary>
        /// Starting with an empty handler lets the scene callback invoke the event without a null
        /// check while nobody is subscribed.
        /// </summary>
        public event Action ReadyToShowRewards = () => {};
        
        private readonly IControlComponentHolder _modStates;

        public BalloonsRoundSummaryView(ContainerNode rootNode, IHierarchicContentManager contentManager) : 
            base(rootNode, contentManager)
        {
            _modStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("summary");
            rootNode.FindByIdAndVerify<ContainerNode>("summary")
                .AddEventHandler("show_rewards", e => ReadyToShowRewards.Invoke());
            // This is the container that the round-summary state fills with the reward list.
            RewardsListPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("rewards_list_ph");
        }

        public ContainerNode RewardsListPlaceholder { get; }

        public Task ShowAsync()
        {
            return _modStates.ToStateAsync("show");
        }
    }
}
