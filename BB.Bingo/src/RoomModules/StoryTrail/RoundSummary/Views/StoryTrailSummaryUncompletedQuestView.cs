/*
 * Round summary view for a quest that is not yet completed. It shows the collected amount and an
 * initial/required progress text, plays the "show" state on the "summary" holder, and re-raises
 * the node's "change_value" event as ReadyToChangeCollectedItemsCount. Unlike the completed-quest
 * view, it has no rewards placeholder, no hide or recomplete states and no completion effect.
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
	internal class StoryTrailSummaryUncompletedQuestView : RoundSummaryPartialViewBase, IStoryTrailSummaryUncompletedQuestView
	{
		private readonly IControlComponentHolder _summaryStates;
		private readonly AbstractTextRendererNode _collectedItemsCount;
		private readonly AbstractTextRendererNode _itemsStatistics;
		public event Action ReadyToChangeCollectedItemsCount = () => { };


		public StoryTrailSummaryUncompletedQuestView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
		{
			_summaryStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("summary");
			_collectedItemsCount = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("collected_amount_tf");
			_itemsStatistics = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("amount_tf");

			rootNode
				.FindByIdAndVerify<ContainerNode>("summary")
				.AddEventHandler("change_value", e => ReadyToChangeCollectedItemsCount.Invoke());
		}


		public void SetItemsCount(int initialItemsCount, int collectedItemsCount, int requiredItemsCount)
		{
			_collectedItemsCount.SetText(collectedItemsCount.ToCommaSeparatedString() ?? "");
			// The collected count appears only in its own field. For example, initial 7 and
			// required 20 show "7/20" here.
			_itemsStatistics.SetText($"{initialItemsCount.ToCommaSeparatedString()}/{requiredItemsCount.ToCommaSeparatedString()}");
		}


		public Task ShowAsync()
		{
			return _summaryStates.ToStateAsync("show");
		}
	}
}
