/*
 * Turns server DTOs for the dynamic-pattern module into the module's models. The card
 * configuration is built by flattening five DTO square lists into one list of squares, each tagged
 * with its square type, and the card-level flags are copied across unchanged. The info model keeps
 * only the skin name, and the bingo card model keeps only the card id.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Bingo.RoomModules.DynamicPattern.Common.Communication.Dtos;
using BB.Bingo.RoomModules.DynamicPattern.Common.Models;
using BB.Features.Communication.Authentication.Dto;
using BB.Utils;

namespace BB.Bingo.RoomModules.DynamicPattern.Common
{
  internal class DynamicPatternDataConverter : IDynamicPatternDataConverter
  {
    public DynamicPatternInfoModel ToInfoModel(DynamicPatternDto dto)
      => new DynamicPatternInfoModel(
        skinName: dto.skinName);
     
    public DynamicPatternCardConfigurationModel ToCardConfigurationModel(DynamicPatternCardConfigurationDto dto)
    {
      // Squares go in a fixed order: start, finish, spawn, reward, then blocker. For example, 2
      // start, 1 finish, 0 spawn, 3 heart and 1 wall square give 7 squares in that order.
      var list = new List<DynamicPatternSquareModel>();
      
      list.AddRange(ToPatternSquares(dto.startSquares, DynamicPatternSquareType.Start));
      list.AddRange(ToPatternSquares(dto.finishSquares, DynamicPatternSquareType.Finish));
      list.AddRange(ToPatternSquares(dto.spawnSquares, DynamicPatternSquareType.Spawn));
      // Heart squares become Reward squares.
      list.AddRange(ToPatternSquares(dto.heartSquares, DynamicPatternSquareType.Reward));
      // Wall squares are the only squares that carry a blocker count from the DTO.
      list.AddRange(ToPatternBlockers(dto.wallSquares, DynamicPatternSquareType.Blocker));
      
      return new DynamicPatternCardConfigurationModel(
        squares: list,
        diagonalEnabled: dto.diagonalEnabled,
        cardType: dto.cardType,
        finishSquaresRequired: dto.finishSquaresRequired,
        collectedSquaresBarEnabled: dto.collectedSquaresBarEnabled);
    }
    
    public DynamicPatternBingoCardModel ToBingoCardModel(DynamicPatternBingoCardDto dto)
      => new DynamicPatternBingoCardModel(
        cardId: dto.cardId);
    
    #region Local Functions
    
    /// <summary>
    /// Gives every square a blocker count of 0. The list must not be null, because both Select and
    /// Count dereference it.
    /// </summary>
    private static IReadOnlyCollection<DynamicPatternSquareModel> ToPatternSquares(IReadOnlyCollection<int> list, DynamicPatternSquareType type) 
      => list
        .Select(e => new DynamicPatternSquareModel(e, type, 0))
        .ToArray(list.Count);
    
    /// <summary>
    /// Uses each DTO's position and its blocker count as they are.
    /// </summary>
    private static IReadOnlyCollection<DynamicPatternSquareModel> ToPatternBlockers(IReadOnlyCollection<DynamicPatternBlockerDto> list, DynamicPatternSquareType type) 
      => list
        .Select(e => new DynamicPatternSquareModel(e.position, type, e.blockers))
        .ToArray(list.Count);
    
    #endregion
  }
}
