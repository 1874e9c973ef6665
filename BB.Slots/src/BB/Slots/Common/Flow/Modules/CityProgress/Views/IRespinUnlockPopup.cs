/*
 * Respin unlock popup with the same chaining WithParams shape as the next-level variant.
 */
using BB.Assets;
using BB.Controllers;
using Monosyne;

namespace BB.Slots.Common.Flow.Modules.CityProgress.Views
{
	public interface IRespinUnlockPopup : IContentViewWithResult<Unit>, ICancallable
	{
		IRespinUnlockPopup WithParams(string cityName, int currentLevel, int infoLevel, int[] tierBets);
	}
}
