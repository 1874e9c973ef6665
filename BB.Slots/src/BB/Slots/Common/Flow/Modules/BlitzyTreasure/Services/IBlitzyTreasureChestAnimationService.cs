/*
 * Chest animation steps: appearing in a container, showing the initial win amount, opening with
 * rewards, setting the resulting amount from those rewards, and resetting.
 */
using BB.Features.Models.Rewards;
using Monosyne.Scene.V3;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BB.Slots.Common.Flow.Modules.BlitzyTreasure.Services
{
	internal interface IBlitzyTreasureChestAnimationService
	{
		Task ShowChestAppearAnimationAsync(ContainerNode container);
		Task ShowInitialWinAmountAnimationAsync(long amount);
		Task ShowChestOpenAnimationAsync(IReadOnlyList<RewardModel> rewards);
		void SetResultingWinAmount(IReadOnlyList<RewardModel> rewards);
		void Reset();
	}
}
