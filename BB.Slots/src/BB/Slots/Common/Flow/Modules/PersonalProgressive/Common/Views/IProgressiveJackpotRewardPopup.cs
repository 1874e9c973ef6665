/*
 * Reward popup with a share flag, whose result tells whether it closed with a share.
 */
using BB.Assets;
using BB.Controllers;

namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.Common.Views
{
	public enum ProgressiveJackpotRewardPopupResultType
	{
		Close,
		CloseWithShare,
		/// <summary>
		/// SHARE, DEFAULT and CloseWithoutShare are aliases, so only two values exist: Close is 0
		/// and CloseWithShare is 1.
		/// </summary>
		SHARE = CloseWithShare,
		DEFAULT = Close,
		CloseWithoutShare = Close
	}

	public interface IProgressiveJackpotRewardPopup : IContentViewWithResult<ProgressiveJackpotRewardPopupResultType>, ICancallable
	{
		void WithParams(long amount, bool share);
	}
}
