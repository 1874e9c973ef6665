/*
 * Scrollable FoodieMain dish item. WithCache gives it a remote resource node cache and returns the
 * view for chaining.
 */
using BB.Assets;
using ContentSystem.Scenes;
using BB.Features.Chef.Infrastructure.Cache;
using Monosyne.MVC;

namespace BB.Features.Chef.Popup.FoodieMain.Menu.Item
{
	internal interface IChefMenuDishView : IContentView, IDisposableOwner, IScrollItem
	{
		IChefMenuDishView WithCache(IRemoteResourceNodesCache cache);
	}
}
