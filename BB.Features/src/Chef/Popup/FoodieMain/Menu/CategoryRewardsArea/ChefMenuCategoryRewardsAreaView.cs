/*
 * Renders the category reward area. It has a short-format tier points component built over the
 * root node, plus two text fields found by id that hold the cooked and total dish counts.
 */
using System;
using BB.Assets;
using BB.Features.Chef.Popup.Common.DisplayReward;
using BB.MonosyneExt;
using Monosyne.Scene.V3;
using Monosyne.Content;

namespace BB.Features.Chef.Popup.FoodieMain.Menu.CategoryRewardsArea
{
	internal class ChefMenuCategoryRewardsAreaView : ContentView, IChefMenuCategoryRewardsAreaView
	{
		private readonly IChefShortFormatTierPointsComponent _tierPointsComponent;
		private readonly AbstractTextRendererNode _currentProgress;
		private readonly AbstractTextRendererNode _maxProgress;
		
		public ChefMenuCategoryRewardsAreaView(ContainerNode rootNode, 
			IHierarchicContentManager contentManager,
			Func<ContainerNode, IChefShortFormatTierPointsComponent> tierPointsComponentFactory) : base(rootNode, 
			contentManager)
		{
			_tierPointsComponent = tierPointsComponentFactory.Invoke(rootNode);
			// Both text nodes are resolved once here and reused by every SetProgress call.
			_currentProgress = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_progress");
			_maxProgress = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_progress_max");
		}

		public void SetTierReward(long amount)
		{
			_tierPointsComponent.ShowReward(amount);
		}

		public void SetProgress(int currentProgress, int maxProgress)
		{
			// The counts are written as plain integers into separate fields; for example, three of
			// five dishes cooked shows 3 and 5.
			_currentProgress.SetText(currentProgress.ToString());
			_maxProgress.SetText(maxProgress.ToString());
		}
	}
}
