/*
 * City view for the chest, with appear and open animations and a win amount animation from one
 * value to another using rollup info.
 */
using BB.Features.Models.Rewards;
using BB.Slots.Common.Data;
using BB.Slots.Common.Views;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BB.Slots.Common.Flow.Modules.BlitzyTreasure.Views
{
	internal interface IBlitzyTreasureChestAnimationView : ISlotCityView
	{
		Task ShowChestAppearAnimationAsync();
		Task ShowWinAmountAnimationAsync(long from, long to, RollupInfo info);
		Task ShowChestOpenAnimationAsync(IReadOnlyList<RewardModel> rewards);
	}
}
