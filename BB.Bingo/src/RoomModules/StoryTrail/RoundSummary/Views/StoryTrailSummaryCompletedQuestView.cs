/*
 * View for a completed quest in the round summary. It has text fields for the collected amount and
 * the progress, a "summary" state holder for the show, hide and recomplete animations, and a
 * separate "complete_vfx" holder. The "show_rewards" and "change_value" events raised by the
 * summary node are re-raised as ReadyToShowRewards and ReadyToChangeCollectedItemsCount. This lets
 * a caller time reward display and count updates to the animation.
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
	internal class StoryTrailSummaryCompletedQuestView : RoundSummaryPartialViewBase, IStoryTrailSummaryCompletedQuestView
	{
		private readonly IControlComponentHolder _summaryStates;
		private readonly IControlComponentHolder _completeAnimationStates;
		private readonly AbstractTextRendererNode _collectedItemsCount;
		private readonly AbstractTextRendererNode _itemsStatistics;
		public event Action ReadyToShowRewards = () => { };
		public event Action ReadyToChangeCollectedItemsCount = () => { };


		public StoryTrailSummaryCompletedQuestView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
		{
			_summaryStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("summary");
			_completeAnimationStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("complete_vfx");
			_collectedItemsCount = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("collected_amount_tf");
			_itemsStatistics = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("amount_tf");

			rootNode
				.FindByIdAndVerify<ContainerNode>("summary")
				.AddEventHandler("show_rewards", e => ReadyToShowRewards.Invoke());
			rootNode
				.FindByIdAndVerify<ContainerNode>("summary")
				.AddEventHandler("change_value", e => ReadyToChangeCollectedItemsCount.Invoke());

			// Looked up with FindById, unlike every other node in this constructor.
			RewardsListPlaceholder = rootNode.FindById<ContainerNode>("rewards_list_ph");
		}

		public ContainerNode RewardsListPlaceholder { get; }


		public void SetItemsCount(int initialItemsCount, int collectedItemsCount, int requiredItemsCount)
		{
			// The collected count fills its own field, and the other field shows initial over
			// required. For example, initial 3 and required 10 give "3/10".
			_collectedItemsCount.SetText(collectedItemsCount.ToCommaSeparatedString() ?? "");
			_itemsStatistics.SetText($"{initialItemsCount.ToCommaSeparatedString()}/{requiredItemsCount.ToCommaSeparatedString()}");
		}


		public Task ShowAsync()
		{
			return _summaryStates.ToStateAsync("show");
		}


		public Task HideAsync()
		{
			return _summaryStates.ToStateAsync("hide");
		}


		public Task RecompleteAsync()
		{
			return _summaryStates.ToStateAsync("recomplete");
		}


		public Task FinishRecompleteAsync()
		{
			return _summaryStates.ToStateAsync("recomplete_finish");
		}


		public void ShowCompleteAnimation()
		{
			// Uses ToState without awaiting, unlike the summary transitions, which return tasks.
			_completeAnimationStates.ToState("show_vfx");
		}
	}
}
