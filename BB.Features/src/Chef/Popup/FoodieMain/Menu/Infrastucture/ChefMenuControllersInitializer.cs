/*
 * Attaches the category rewards area controller under the menu controller. It places the
 * controller on the menu view's rewards area placeholder through the create-controller command,
 * using the parent's view context.
 */
using BB.Commands;
using BB.Controllers;
using BB.Features.Chef.Popup.FoodieMain.Menu.CategoryRewardsArea;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.FoodieMain.Menu.Infrastucture
{
	internal class ChefMenuControllersInitializer : IChefMenuControllersInitializer
	{
		private readonly ICreateControllerCommand _createControllerCommand;

		public ChefMenuControllersInitializer(ICreateControllerCommand createControllerCommand)
		{
			_createControllerCommand = createControllerCommand;
		}

		public void Initialize(ControllerBase controller, IChefMenuView menuView)
		{
			InitializeController<ChefMenuCategoryRewardsAreaController>(controller, menuView.CategoryRewardsAreaPlaceholder);
		}

		private void InitializeController<TController>(ControllerBase controller, ContainerNode canvas) 
			where TController : ControllerBase
		{
			// The second and fifth arguments are null; the parent, its view context and the target
			// node are the only values supplied.
			_createControllerCommand.CreateAndAddController<TController>(controller, null, controller.ViewContext, canvas, null);
		}
	}
}
