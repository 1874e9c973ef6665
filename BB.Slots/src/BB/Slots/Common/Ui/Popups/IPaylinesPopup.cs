using BB.Assets;
using BB.Controllers;

namespace BB.Slots.Common.Ui.Popups
{
	/// <summary>
	/// The paylines popup.
	/// </summary>
	internal interface IPaylinesPopup : IContentViewWithResult<PaylinesPopupResult>, ICancallable
	{
	}
}
