/*
 * Cancellable inventory popup with a Unit result that owns disposables. It exposes a Placeholder
 * container node that other content can be added to.
 */
using BB.Assets;
using BB.Controllers;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.Passport.Popups.Inventory.Views
{
	public interface IPassportInventoryPopup : IContentViewWithResult<Unit>, IContentView,
		IDisposableOwner, ICancallable
	{
		ContainerNode Placeholder { get; }
	}
}
