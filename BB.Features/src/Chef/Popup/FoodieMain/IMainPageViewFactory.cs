/*
 * Creates the main page and the views placed in it: the background, the menu and the category
 * rewards area.
 */
using BB.Assets;
using BB.Features.Chef.Popup.FoodieMain.Menu.CategoryRewardsArea;

namespace BB.Features.Chef.Popup.FoodieMain
{
	internal interface IMainPageViewFactory
	{
		IChefMainPage CreateMainPage();
		IContentView CreateBackgroundView();
		
		/// <summary>
		/// Inside this namespace, Menu.IChefMenuView resolves to the FoodieMain menu view, not the
		/// common one of the same name.
		/// </summary>
		Menu.IChefMenuView CreateMenuView();
		
		IChefMenuCategoryRewardsAreaView CreateCategoryRewardsAreaView();
	}
}
