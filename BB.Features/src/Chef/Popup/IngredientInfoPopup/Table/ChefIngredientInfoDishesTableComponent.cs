/*
 * Lists the dishes that use an ingredient in a scrolling table placed inside the row's items
 * container. The constructor sizes the table from the container's bounds and the cell size from a
 * layout placeholder. Initialize must attach the view binding before SetData hands over a dishes
 * model. SetData also picks a clip state from the item count and moves the content back to offset
 * zero.
 */
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using Monosyne;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.Features.Chef.Popup.IngredientInfoPopup.Table
{
	internal class ChefIngredientInfoDishesTableComponent : IChefIngredientInfoDishesTableComponent
	{
		private const int MinItemsCountToClip = 4;

		private readonly IUiFactory _uiFactory;
		private readonly TableNode _tableNode;
		private readonly IControlComponentHolder _tableNodeStates;

		public ChefIngredientInfoDishesTableComponent(AbstractNode rootNode, IUiFactory uiFactory)
		{
			_uiFactory = uiFactory;

			_tableNodeStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("dish_node");

			var container = rootNode.FindByIdAndVerify<ContainerNode>("items_container");

			var itemBoundsContainer = rootNode.FindByIdAndVerify<ContainerNode>("item_bounds");

			// Cells take their size from the item_bounds node with fixed resizing, so every dish
			// view gets that exact width and height.
			var itemBoundingRect = itemBoundsContainer.BoundingRect;
			_tableNode = new TableNode(rootNode.Game)
			{
				BoundingRect = container.BoundingRect,
				DefaultColumnWidth = itemBoundingRect.Width,
				DefaultRowHeight = itemBoundingRect.Height,
				DefaultColumnResizeMode = ResizeMode.Fixed,
				DefaultRowResizeMode = ResizeMode.Fixed,
				VerticalBar = rootNode.FindByIdAndVerify<AbstractScrollBarNode>("scroll_bar")
			};

			container.AddChild(_tableNode);
		}

		public void Initialize(string path, int averageDishesCount)
		{
			_tableNode.Binding = new TableNodeBindingBuilder()
				.Add<ChefDishIngredientInfoPopupViewModel, ChefDishIngredientInfoPopupView>(
					() => _uiFactory.Create<ChefDishIngredientInfoPopupView>(path),
					averageDishesCount)
				.Build();
		}

		public void SetData(ChefIngredientInfoPopupDishesTableModel dishesTableModel)
		{
			// Up to MinItemsCountToClip items use "no_clip": 4 items give no_clip and 5 give clip.
			_tableNodeStates.ToState(dishesTableModel.ItemsCount <= MinItemsCountToClip ? "no_clip" : "clip");

			_tableNode.DataModel = dishesTableModel;
			_tableNode.ContentOffset = Vector2D.Zero;
		}
	}
}
