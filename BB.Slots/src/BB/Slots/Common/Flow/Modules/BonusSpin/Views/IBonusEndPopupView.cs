/*
 * Bonus end popup whose result tells whether it closed with or without sharing.
 */
using BB.Assets;
using BB.Controllers;

namespace BB.Slots.Common.Flow.Modules.BonusSpin.Views
{
	public enum BonusEndPopupResultType
	{
		Close,
		CloseWithShare,
		/// <summary>
		/// Share and NoShare are aliases holding the same values as CloseWithShare and Close.
		/// </summary>
		Share = CloseWithShare,
		NoShare = Close
	}

	public interface IBonusEndPopupView : IContentViewWithResult<BonusEndPopupResultType>, ICancallable
	{
		void WithParams(long amount, bool share);
	}
}
