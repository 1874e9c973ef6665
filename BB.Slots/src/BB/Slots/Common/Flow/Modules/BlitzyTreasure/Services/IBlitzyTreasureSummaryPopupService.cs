/*
 * Shows a cancelable summary popup for rewards, with duplicate rewards passed as a separate list.
 */
using BB.Features.Models.Rewards;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Slots.Common.Flow.Modules.BlitzyTreasure.Services
{
	internal interface IBlitzyTreasureSummaryPopupService
	{
		Task ShowSummaryPopupAsync(IReadOnlyList<RewardModel> rewards, IReadOnlyList<RewardModel> duplicateRewards, CancellationToken token);
	}
}
