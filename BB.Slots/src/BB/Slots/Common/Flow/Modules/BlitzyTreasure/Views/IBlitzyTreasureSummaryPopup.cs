/*
 * Summary popup with a bool result and cancel support, filled from a read-only reward list.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.Models.Rewards;
using System.Collections.Generic;

namespace BB.Slots.Common.Flow.Modules.BlitzyTreasure.Views
{
	internal interface IBlitzyTreasureSummaryPopup : IContentViewWithResult<bool>, ICancallable
	{
		void SetRewards(IReadOnlyList<RewardModel> rewards);
	}
}
