/*
 * Hosts the dish menu. The view is built once. On each start it is added to the canvas, given a
 * table model freshly built from the chef session, and has its child controllers attached. Stop
 * detaches the view and dispose releases it.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.Chef.Popup.FoodieMain.Menu.Infrastucture;

namespace BB.Features.Chef.Popup.FoodieMain.Menu
{
	internal class ChefMenuController : ControllerBase
	{
		private readonly IMainPageViewFactory _mainPageViewFactory;
		private readonly IChefMenuTableDataModelFactory _tableDataModelFactory;
		private readonly IChefMenuControllersInitializer _controllersInitializer;

		private IChefMenuView _menuView;

		public ChefMenuController(IMainPageViewFactory mainPageViewFactory,
			IChefMenuTableDataModelFactory tableDataModelFactory,
			IChefMenuControllersInitializer controllersInitializer)
		{
			_mainPageViewFactory = mainPageViewFactory;
			_tableDataModelFactory = tableDataModelFactory;
			_controllersInitializer = controllersInitializer;
		}

		protected override void OnInitialize()
		{
			_menuView = _mainPageViewFactory.CreateMenuView();
		}

		protected override void OnStart()
		{
			Canvas.AddChild(_menuView.Content);
			_menuView.SetDataModel(_tableDataModelFactory.Create());
			// This runs after the view is on the canvas. The rewards area controller gets this
			// controller as its parent and the menu's placeholder as its node.
			_controllersInitializer.Initialize(this, _menuView);
		}

		protected override void OnStop()
		{
			_menuView.RemoveFromParent();
		}

		protected override void OnDispose()
		{
			_menuView.Dispose();
		}
	}
}
