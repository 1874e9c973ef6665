/*
 * Maps the end-of-round rewards DTO into the reward summary model used by the room. Chests go
 * through BingoChestsConverter and city progress through its own converter. Tournaments and
 * reach-level info go through the private helpers below.
 */
using System.Linq;
using BB.Bingo.Room.Round.Common.Models;
using BB.Features.Communication.Authentication.Dto;
using BB.Features.Communication.Converters;
using BB.Features.Communication.EndRound.Dto;
using BB.Features.Communication.EndRound.Model;
using BB.Features.Models.Rewards;
using BB.Features.Rewards.Converters;
using BB.Utils;

namespace BB.Bingo.Room.Round.Common
{
  internal class RoundResultDataConverter : IRoundResultDataConverter
  {
    public BBRewardSummaryDataModel ConvertToModel(RoundRewardsDto dto)
    {
      // A missing city_modules value is replaced with an empty CityModuleDto, while a missing
      // tournaments block stays null in the model.
      return new BBRewardSummaryDataModel
      {
        ChestsModel = dto.chests.ToChests(),
        PlayerTurnInLevel = dto.playerTurnInLevel,
        CityProgresses = CityProgressDataConverter.ConvertToCityProgressesModels(dto.city_progress),
        CityModules = dto.city_modules ?? new CityModuleDto(),
        Tournaments = ConvertToTournaments(dto.tournaments),
        ReachLevelInfo = ConvertReachLevelInfo(dto.reach_level_info)
      };
    }
    
    private static TournamentsModel ConvertToTournaments(TournamentsDto dto)
    {
      if (dto == null)
      {
        return null;
      }
      
      return new TournamentsModel
      {
        Metadata = dto.metadata,
        Scores = dto.scores
      };
    }

    private static ReachLevelInfo ConvertReachLevelInfo(ReachLevelInfoDto dto)
    {
      if (dto == null)
      {
        return ReachLevelInfo.Empty;
      }

      // Only the first reward's type decides the outcome. If it is LevelChest or Element, all
      // rewards are converted; otherwise, as with a null DTO or empty list, the result is
      // ReachLevelInfo.Empty.
      if (!dto.rewards.IsNullOrEmpty() &&
          dto.rewards.First().type_id.In(RewardType.LevelChest, RewardType.Element))
      {
        return new ReachLevelInfo(dto.needShowAnimation, 
          dto.rewards.SelectArray(r => RewardDataConverter.ToModel(r)));
      }

      return ReachLevelInfo.Empty;
    }
  }
}
