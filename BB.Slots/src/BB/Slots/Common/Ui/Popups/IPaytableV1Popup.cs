using BB.Assets;
using BB.Controllers;

namespace BB.Slots.Common.Ui.Popups
{
	/// <summary>
	/// The first version's paytable popup.
	/// </summary>
	public interface IPaytableV1Popup : IContentViewWithResult<PaytablePopupResult>, ICancallable
	{
	}
}
