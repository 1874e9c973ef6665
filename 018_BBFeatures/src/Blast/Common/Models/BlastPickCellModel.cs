using BB.Features.Feed.Model;
using BB.Features.Models.Rewards;

namespace BB.Features.Blast.Common.Models
{
  /// <summary>
  /// Result of picking one cell. Every argument is optional, so an unset outcome is Nothing and the
  /// arrays may be null.
  /// </summary>
  internal class BlastPickCellModel
  {
    public readonly BlastInfoModel Info;
    public readonly BlastPickOutcomeType OutcomeType;
    public readonly RewardModel CellRewardViewModel;
    public readonly RewardModel[] PopupRewardsViewModels;
    public readonly RewardModel[] WinRewards;
    public readonly RewardModel[] SpendExtraPickRewards;
    public readonly RewardModel[] WinExtraPickRewards;
    public readonly bool IsLevelCompleted;
    /// <summary>
    /// Marks the pick that ends the tutorial picks.
    /// </summary>
    public readonly bool IsLastTutorialPick;
    public readonly FeedpostModel Feedpost;
    
    public BlastPickCellModel(BlastInfoModel info = null, BlastPickOutcomeType outcomeType = BlastPickOutcomeType.Nothing,
      RewardModel cellRewardViewModel = null, RewardModel[] popupRewardsViewModels = null,
      RewardModel[] winRewards = null, RewardModel[] spendExtraPickRewards = null,
      RewardModel[] winExtraPickRewards = null, bool isLevelCompleted = false, bool isLastTutorialPick = false,
      FeedpostModel feedpost = null)
    {
      Info = info;
      OutcomeType = outcomeType;
      CellRewardViewModel = cellRewardViewModel;
      PopupRewardsViewModels = popupRewardsViewModels;
      WinRewards = winRewards;
      SpendExtraPickRewards = spendExtraPickRewards;
      WinExtraPickRewards = winExtraPickRewards;
      IsLevelCompleted = isLevelCompleted;
      IsLastTutorialPick = isLastTutorialPick;
      Feedpost = feedpost;
    }
  }
}
