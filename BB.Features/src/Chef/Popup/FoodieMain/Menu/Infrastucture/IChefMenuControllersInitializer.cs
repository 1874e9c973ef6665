/*
 * Sets up controllers for a menu view, which resolves to the FoodieMain one through the enclosing
 * Menu namespace.
 */
using BB.Controllers;
using BB.Features.Chef.Popup.Common.FeatureBanners;

namespace BB.Features.Chef.Popup.FoodieMain.Menu.Infrastucture
{
	internal interface IChefMenuControllersInitializer
	{
		void Initialize(ControllerBase controller, IChefMenuView menuView);
	}
}
