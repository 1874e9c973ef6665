/*
 * Lays out the dish menu. It exposes the rewards area placeholder. At construction it creates a
 * table node with the dishes placeholder's bounding rect and adds the table inside that
 * placeholder, where the dish rows come from the model set through SetDataModel.
 */
using BB.Assets;
using BB.MonosyneExt;
using Monosyne.MVC;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Content;

namespace BB.Features.Chef.Popup.FoodieMain.Menu
{
	internal class ChefMenuView : ContentView, IChefMenuView
	{
		private readonly TableNode _dishesTableNode;

		public ChefMenuView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
		{
			CategoryRewardsAreaPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("reward_area_container");
			var dishesPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("dishes_placeholder");

			_dishesTableNode = new TableNode(rootNode.Game)
			{
				BoundingRect = dishesPlaceholder.BoundingRect,
				DefaultColumnResizeMode = Monosyne.Utils.ResizeMode.Max,
				DefaultRowResizeMode = Monosyne.Utils.ResizeMode.Max
			};
			
			dishesPlaceholder.AddChild(_dishesTableNode);
		}

		public ContainerNode CategoryRewardsAreaPlaceholder { get; }

		public void SetDataModel(AbstractTableModel dataModel)
		{
			_dishesTableNode.DataModel = dataModel;
		}
		
		/// <summary>
		/// Sets the table's cell binding and returns this view, so the call can be chained.
		/// </summary>
		public IChefMenuView WithBinding(IDataViewBinding binding)
		{
			_dishesTableNode.Binding = binding;
			
			return this;
		}
	}
}
