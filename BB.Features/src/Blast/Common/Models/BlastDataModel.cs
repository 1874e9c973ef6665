/*
 * Bundles one blast event's state into a single object. It holds the game info, boards, board and
 * event rewards, cells, three feature lists, the progress pass and the expiration time.
 */
using Core;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.Models.Rewards;
using BB.Features.Shared.Components.ProgressPassComponent.Domain.Model;
using System;

namespace BB.Features.Blast.Common.Models
{
  internal class BlastDataModel
  {
    public readonly int BlastId;
    public readonly BlastInfoModel Info;
    public readonly BlastBoardModel[] Boards;
    public readonly RewardModel[] BoardRewards;
    public readonly RewardModel[] EventRewards;
    public readonly BlastCellDataModel[] Cells;
    public readonly FeatureModel[] OpenFeatures;
    public readonly FeatureModel[] BuyExtraPickFeatures;
    public readonly FeatureModel[] RulesInfoFeatures;
    public readonly ProgressPass ProgressPass;
    public readonly DateTime ExpirationTime;
    
    /// <summary>
    /// The fields are readonly, but each array is stored by reference as passed. Anyone holding the
    /// same array can still change its elements after construction.
    /// </summary>
    public BlastDataModel(int blastId, BlastInfoModel info, BlastBoardModel[] boards, RewardModel[] boardRewards,
      RewardModel[] eventRewards, BlastCellDataModel[] cells, FeatureModel[] openFeatures,
      FeatureModel[] buyExtraPickFeatures, FeatureModel[] rulesInfoFeatures,
      ProgressPass progressPass, DateTime expirationTime)
    {
      BlastId = blastId;
      Info = info;
      Boards = boards;
      BoardRewards = boardRewards;
      EventRewards = eventRewards;
      Cells = cells;
      OpenFeatures = openFeatures;
      BuyExtraPickFeatures = buyExtraPickFeatures;
      RulesInfoFeatures = rulesInfoFeatures;
      ProgressPass = progressPass;
      ExpirationTime = expirationTime;
    }
  }
}
