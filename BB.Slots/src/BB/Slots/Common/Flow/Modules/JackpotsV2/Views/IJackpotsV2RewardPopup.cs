/*
 * Jackpot reward popup that reuses the progressive reward result type and is set with an amount, a
 * share flag, a win index and a currency id.
 */
using BB.Assets;
using BB.Controllers;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Common.Views;

namespace BB.Slots.Common.Flow.Modules.JackpotsV2.Views
{
	public interface IJackpotsV2RewardPopup : IContentViewWithResult<ProgressiveJackpotRewardPopupResultType>, ICancallable
	{
		void WithParams(long winAmount, bool share, int winIndex, int winCurrencyId);
	}
}
