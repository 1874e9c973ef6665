/*
 * Wraps the scene nodes of the creature round rewards screen. It looks up the summary node and the
 * reward list placeholder by id. It raises ReadyToShowRewards when the summary node fires its
 * show_rewards event, and moves the summary node to its show state when ShowAsync is called.
 */
using System;
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.RoundSummary.Common;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Events;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Minions.RoundSummary.Views
{
    internal class MinionsCreatureRoundRewardsView : RoundSummaryPartialViewBase, IMinionsCreatureRoundRewardsView
    {
        private readonly IControlComponentHolder _modStates;

        /// <summary>
        /// The empty default handler lets the scene event invoke ReadyToShowRewards safely even
        /// when nothing has subscribed.
        /// </summary>
        public event Action ReadyToShowRewards = () => { };

        public MinionsCreatureRoundRewardsView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _modStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("summary");
            rootNode.FindByIdAndVerify<ContainerNode>("summary").AddEventHandler("show_rewards", (Event e) => ReadyToShowRewards());
            RewardsListPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("rewards_list_ph");
        }

        public ContainerNode RewardsListPlaceholder { get; }

        public Task ShowAsync()
        {
            return _modStates.ToStateAsync("show");
        }
    }
}
