/*
 * Scene wrapper for a phase summary: the "summary" node serves both as the state holder animated
 * by ShowAsync and as the container whose "show_rewards" event raises ReadyToShowRewards.
 * RewardsListPlaceholder exposes the "rewards_list_ph" container where the rewards list is placed.
 */
using System;
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.RoundSummary.Common;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.CatchAndFire.RoundSummary.Views
{
    internal class CatchAndFireSummaryPhaseView : RoundSummaryPartialViewBase, ICatchAndFireSummaryPhaseView
    {
        #region Fields

        private readonly IControlComponentHolder _modStates;

        #endregion


        #region Constructors

        public CatchAndFireSummaryPhaseView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _modStates = rootNode.FindById<IControlComponentHolder>("summary");

            var summaryNode = rootNode.FindById<ContainerNode>("summary");
            // The event fires from the scene while the show animation plays, which lets a caller
            // start listing rewards before ShowAsync completes.
            summaryNode.AddEventHandler("show_rewards", _ => ReadyToShowRewards.Invoke());
            RewardsListPlaceholder = rootNode.FindById<ContainerNode>("rewards_list_ph");
        }

        #endregion


        #region Properties

        public ContainerNode RewardsListPlaceholder { get; }

        #endregion

        #region Events

        /// <summary>
        /// Starts with an empty handler, so the Invoke in the constructor's handler works even when
        /// nothing has subscribed.
        /// </summary>
        public event Action ReadyToShowRewards = () => { };

        #endregion


        #region Methods

        public Task ShowAsync()
        {
            return _modStates.ToStateAsync("show");
        }

        #endregion
    }
}
