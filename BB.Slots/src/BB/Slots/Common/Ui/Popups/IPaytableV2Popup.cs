using BB.Assets;
using BB.Controllers;

namespace BB.Slots.Common.Ui.Popups
{
	/// <summary>
	/// The second version's paytable popup.
	/// </summary>
	internal interface IPaytableV2Popup : IContentViewWithResult<PaytablePopupResult>, ICancallable
	{
	}
}
