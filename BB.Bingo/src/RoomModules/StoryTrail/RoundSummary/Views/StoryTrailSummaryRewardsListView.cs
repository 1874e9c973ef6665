/*
 * Round summary view for a rewards list. ShowAsync plays the "show" state on the "summary" holder.
 * The node's "show_rewards" event is re-raised as ReadyToShowRewards, which
 * StoryTrailRewardsListState waits for before it fills RewardsListPlaceholder.
 */
using BB.Bingo.RoomBasis.RoundSummary.Common;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using System;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.StoryTrail.RoundSummary.Views
{
	internal class StoryTrailSummaryRewardsListView : RoundSummaryPartialViewBase, IStoryTrailSummaryRewardsListView
	{
		private readonly IControlComponentHolder _modStates;
		/// <summary>
		/// Starts as an empty delegate, so Invoke works even with no subscribers.
		/// </summary>
		public event Action ReadyToShowRewards = () => { };


		public StoryTrailSummaryRewardsListView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
		{
			_modStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("summary");

			rootNode
				.FindByIdAndVerify<ContainerNode>("summary")
				.AddEventHandler("show_rewards", e => ReadyToShowRewards.Invoke());

			RewardsListPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("rewards_list_ph");
		}


		public ContainerNode RewardsListPlaceholder { get; }


		public Task ShowAsync()
		{
			return _modStates.ToStateAsync("show");
		}
	}
}
