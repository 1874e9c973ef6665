/*
 * Attaches the main page's three child controllers under a given controller. Navigation goes on
 * the page content and receives the page's navigation component as its parameters. Background goes
 * on the background placeholder, and the menu goes on the menu placeholder. Each is created
 * through the create-controller command, which receives the parent, the parent's view context and
 * the target node.
 */
using BB.Commands;
using BB.Controllers;
using BB.Features.Chef.Popup.FoodieMain.Background;
using BB.Features.Chef.Popup.FoodieMain.Menu;
using BB.Features.Chef.Popup.FoodieMain.Navigation;
using BB.Features.Chef.Popup.Infrastructure;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.FoodieMain.Infrastructure
{
	internal class ChefMainPageControllersInitializer : IChefPageControllersInitializer<IChefMainPage>
	{
		private readonly ICreateControllerCommand _createControllerCommand;

		public ChefMainPageControllersInitializer(ICreateControllerCommand createControllerCommand)
		{
			_createControllerCommand = createControllerCommand;
		}

		public void Initialize(ControllerBase controller, IChefMainPage page)
		{
			var parameters = new ChefMainPageNavigationController.Parameters(page.NavigationComponent);
			InitializeController<ChefMainPageNavigationController, ChefMainPageNavigationController.Parameters>(controller, page.Content, parameters);
			InitializeController<ChefMainPageBackgroundController>(controller, page.BackgroundPlaceholder);
			InitializeController<ChefMenuController>(controller, page.MenuPlaceholder);
		}
		
		/// <summary>
		/// Overload for controllers without parameters; the other arguments to the command are
		/// null.
		/// </summary>
		private void InitializeController<TController>(ControllerBase controller, ContainerNode canvas) 
			where TController : ControllerBase
		{
			_createControllerCommand.CreateAndAddController<TController>(controller, null, controller.ViewContext, canvas, null);
		}
		
		/// <summary>
		/// Same as above, but it also forwards a typed parameters object; here only the navigation
		/// controller uses it.
		/// </summary>
		private void InitializeController<TController,TParameters>(ControllerBase controller, ContainerNode canvas, TParameters parameters) 
			where TController : ControllerBase
		{
			_createControllerCommand.CreateAndAddController<TController, TParameters>(controller, parameters, null, controller.ViewContext, canvas, null);
		}
	}
}
