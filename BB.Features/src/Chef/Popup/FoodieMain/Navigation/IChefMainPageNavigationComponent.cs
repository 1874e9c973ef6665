/*
 * The main page's navigation, which raises CloseClicked.
 */
using System;

namespace BB.Features.Chef.Popup.FoodieMain.Navigation
{
	internal interface IChefMainPageNavigationComponent
	{
		event Action CloseClicked;
	}
}
