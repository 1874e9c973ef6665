/*
 * City view that displays a single reward model.
 */
using BB.Features.Models.Rewards;
using BB.Slots.Common.Views;

namespace BB.Slots.Common.Flow.Modules.BlitzyTreasure.Views
{
	internal interface IBlitzyTreasurePrizeView : ISlotCityView
	{
		void SetReward(RewardModel reward);
	}
}
