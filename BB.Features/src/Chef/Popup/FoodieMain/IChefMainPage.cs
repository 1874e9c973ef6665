/*
 * Main chef page that exposes the container nodes for its background and its menu, plus its
 * navigation component, on top of the common page's event blocking.
 */
using BB.Assets;
using BB.Features.Chef.Popup.Common;
using BB.Features.Chef.Popup.FoodieMain.Navigation;
using ContentSystem.Scenes;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.FoodieMain
{
	internal interface IChefMainPage : IChefPage
	{
		ContainerNode BackgroundPlaceholder { get; }
		ContainerNode MenuPlaceholder { get; }
		IChefMainPageNavigationComponent NavigationComponent { get; }
	}
}
