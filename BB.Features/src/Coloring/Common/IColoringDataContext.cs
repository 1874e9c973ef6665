/*
 * Read-only state of the current coloring context. Balance, studio progress and event rewards each
 * raise a change event, while the two ids do not. IsContextInitialized reports setup.
 */
using BB.Features.Models.Rewards;

namespace BB.Features.Coloring.Common;

public interface IColoringDataContext
{
	event System.Action<int> ColoringItemBalanceChanged;

	event System.Action<int> StudioProgressChanged;

	event System.Action<RewardModel[]> EventRewardModelsChanged;

	bool IsContextInitialized { get; }

	int ColoringId { get; }

	int ThemeId { get; }

	int ColoringItemBalance { get; }

	int StudioProgress { get; }

	RewardModel[] EventRewardModels { get; }
}
