using BB.Assets;
using BB.Bingo.RoomModules.Bee.MiniGame.Views;
using BB.Bingo.RoomModules.Bee.ScrollableMap;
using BB.Controllers;
using ContentSystem.Scenes;

namespace BB.Bingo.RoomModules.Bee.Map.Views
{
	/// <summary>
	/// Bee map popup view interface.
	/// </summary>
	internal interface IBeeMapPopupView : IContentViewWithResult<Monosyne.Unit>, IDisposableOwner, ICancallable
	{
		/// <summary>
		/// Map component.
		/// </summary>
		IBeeScrollableMapComponent MapComponent { get; }

		/// <summary>
		/// Info widget component.
		/// </summary>
		IBeeInfoWidgetComponent InfoWidgetComponent { get; }
	}
}
