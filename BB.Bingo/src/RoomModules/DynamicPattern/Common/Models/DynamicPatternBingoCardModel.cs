/*
 * Holds the card id taken from a dynamic-pattern bingo card DTO.
 */
namespace BB.Bingo.RoomModules.DynamicPattern.Common.Models
{
  internal class DynamicPatternBingoCardModel
  {
    public int CardId;
    
    public DynamicPatternBingoCardModel(int cardId)
    {
      CardId = cardId;
    }
  }
}
