/*
 * Big win popup view with a bool result; WithParams returns the view so calls can chain.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.Feed.Model;

namespace BB.Slots.Common.Flow.Modules.BigWinPopup.Views
{
	internal interface IBigWinPopupView : IContentViewWithResult<bool>, ICancallable
	{
		IBigWinPopupView WithParams(long winAmount, BigWinType winType, bool isShareAvailable);
	}
}
