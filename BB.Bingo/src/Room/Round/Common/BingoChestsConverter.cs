/*
 * Turns nested server reward arrays into chest models. Each inner RewardDto array becomes one
 * ChestModel, and RewardDataConverter converts the rewards inside it one at a time.
 */
using System.Linq;
using BB.Bingo.Room.Round.Common.Models;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.Models.Rewards;
using BB.Features.Rewards.Converters;
using BB.Utils;

namespace BB.Bingo.Room.Round.Common
{
  internal static class BingoChestsConverter
  {
    public static ChestModel[] ToChests(this RewardDto[][] chestRewards)
    {
      // A null or empty outer array gives an empty chest array, so callers never receive null from
      // this method.
      if (chestRewards.IsNullOrEmpty())
      {
        return new ChestModel[0];
      }
      
      return chestRewards
        .Select(CreateChest)
        .ToArray(chestRewards.Length);
    }
    
    private static ChestModel CreateChest(RewardDto[] rewards)
    {
      var rewardsModels = rewards
        .Select(r => RewardDataConverter.ToModel(r))
        .ToArray();

      return new ChestModel(rewardsModels);
    } 
  }
}
