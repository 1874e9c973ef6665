/*
 * Next-level respin unlock popup; WithParams takes both a current and an info level and returns
 * the popup so calls can chain.
 */
using BB.Assets;
using BB.Controllers;
using Monosyne;

namespace BB.Slots.Common.Flow.Modules.CityProgress.Views
{
	public interface INextLevelRespinUnlockPopup : IContentViewWithResult<Unit>, ICancallable
	{
		INextLevelRespinUnlockPopup WithParams(string cityName, int currentLevel, int infoLevel, int[] tierBets);
	}
}
