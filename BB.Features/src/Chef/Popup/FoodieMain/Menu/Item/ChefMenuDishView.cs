/*
 * Displays one dish cell in the menu table: its name text, credits, short-format tier points and
 * dish image. Each component is created by a factory over the same root node. SetData fills all
 * four from a view model, and WithCache hands an image cache to the image component. The view
 * reports its root node as its only view and its content bounds as its item size.
 */
using System;
using System.Collections.Generic;
using BB.Assets;
using BB.Features.Chef.Infrastructure.Cache;
using BB.Features.Chef.Popup.Common.Components;
using BB.Features.Chef.Popup.Common.DisplayReward;
using BB.MonosyneExt;
using BB.UI.ModelView;
using Monosyne;
using Monosyne.Components;
using Monosyne.MVC;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Content;

namespace BB.Features.Chef.Popup.FoodieMain.Menu.Item
{
	internal class ChefMenuDishView : ContentView, IDataView<ChefMenuDishViewModel>, IScrollItem, IChefMenuDishView
	{
		private readonly IChefCreditsComponent _creditsComponent;
		private readonly IChefShortFormatTierPointsComponent _shortFormatTierPointsComponent;
		private readonly AbstractTextRendererNode _dishName;
		private readonly IChefDishImageComponent _dishImageComponent;
		
		public ChefMenuDishView(ContainerNode rootNode, 
			IHierarchicContentManager contentManager,
			Func<ContainerNode, IChefDishImageComponent> dishViewComponentFactory,
			Func<ContainerNode, IChefCreditsComponent> creditsComponentFactory,
			Func<ContainerNode, IChefShortFormatTierPointsComponent> dishTierPointsComponentFactory) : base(rootNode, contentManager)
		{
			_dishImageComponent = dishViewComponentFactory.Invoke(rootNode);
			_creditsComponent = creditsComponentFactory.Invoke(rootNode);
			_shortFormatTierPointsComponent = dishTierPointsComponentFactory.Invoke(rootNode);

			_dishName = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("dish_name");

			// Hides the base Views with a one-element list that holds the root node.
			Views = new[] {rootNode};
		}

		public new IReadOnlyList<GameComponent> Views { get; }
		/// <summary>
		/// Computed from the content's bounding rect on every read, so it follows layout changes.
		/// </summary>
		public Size ItemSize => Content.BoundingRect.Size();

		public IChefMenuDishView WithCache(IRemoteResourceNodesCache cache)
		{
			_dishImageComponent.SetCache(cache);
			return this;
		}
		
		public void SetData(ChefMenuDishViewModel model, int tag = 0)
		{
			_dishName.SetText(model.Name);
			_creditsComponent.SetReward(model.CreditsAmount);
			_shortFormatTierPointsComponent.ShowReward(model.TierPointsAmount);
			_dishImageComponent.SetDishImage(model.ImagePath);
		}
		
		protected override void OnDispose()
		{
			// The image component is disposed before the base view.
			_dishImageComponent.Dispose();
			base.OnDispose();
		}
	}
}
