/*
 * Message payload for a dynamic pattern bingo card, holding only its id.
 */
namespace BB.Bingo.RoomModules.DynamicPattern.Common.Communication.Dtos
{
    internal class DynamicPatternBingoCardDto
    {
        public int cardId;
    }
}
