/*
 * Cancellable payment success popup that returns a bool and has a write-only Cost string.
 */
using BB.Assets;
using BB.Controllers;

namespace BB.Features.Payments.Views
{
	public interface IPaymentSuccessPopup : IContentViewWithResult<bool>, ICancallable
	{
		string Cost { set; }
	}
}
