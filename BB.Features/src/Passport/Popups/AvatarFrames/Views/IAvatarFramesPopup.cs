/*
 * Popup contract that joins paging, table, cancel and a Unit result. It also exposes FrameSize, a
 * value of the Size type.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.Infra;
using Monosyne;

namespace BB.Features.Passport.Popups.AvatarFrames.Views
{
	public interface IAvatarFramesPopup : IPaginalView, ITableView, IContentViewWithResult<Unit>, ICancallable
	{
		Size FrameSize { get; }
	}
}
