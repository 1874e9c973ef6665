/*
 * Describes the result of picking a cell: the outcome type, the cell, popup, win and extra-pick
 * rewards, whether the level was completed or the last tutorial pick made, and a feed post.
 */
using BB.Features.Feed.Model;
using BB.Features.Models.Rewards;

namespace BB.Features.Blast.Common.Models
{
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
    public readonly bool IsLastTutorialPick;
    public readonly FeedpostModel Feedpost;
    
    /// <summary>
    /// Every parameter is optional, so new BlastPickCellModel() gives outcome Nothing with null
    /// info and rewards. Parameter names do not match the fields: rewardsToClaim fills
    /// SpendExtraPickRewards and summaryRewards fills WinExtraPickRewards.
    /// </summary>
    public BlastPickCellModel(BlastInfoModel gameInfo = null, BlastPickOutcomeType outcomeType = BlastPickOutcomeType.Nothing,
      RewardModel animationRewards = null, RewardModel[] buyRewardsView = null,
      RewardModel[] rewards = null, RewardModel[] rewardsToClaim = null,
      RewardModel[] summaryRewards = null, bool isLevelCompleted = false, bool tutorialFinishPopup = false,
      FeedpostModel brag = null)
    {
      Info = gameInfo;
      OutcomeType = outcomeType;
      CellRewardViewModel = animationRewards;
      PopupRewardsViewModels = buyRewardsView;
      WinRewards = rewards;
      SpendExtraPickRewards = rewardsToClaim;
      WinExtraPickRewards = summaryRewards;
      IsLevelCompleted = isLevelCompleted;
      IsLastTutorialPick = tutorialFinishPopup;
      Feedpost = brag;
    }
  }
}
