/*
 * City view item that shows a content view with an amount.
 */
using BB.Assets;
using BB.Slots.Common.Views;

namespace BB.Slots.Common.Flow.Modules.BlitzyTreasure.Views
{
	internal interface IBlitzyTreasureRewardItem : ISlotCityView
	{
		void SetReward(IContentView view, long amount);
	}
}
