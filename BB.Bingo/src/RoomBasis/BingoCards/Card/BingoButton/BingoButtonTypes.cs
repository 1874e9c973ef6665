/*
 * Gold is listed first, so Gold, not Default, is value 0.
 */
namespace BB.Bingo.RoomBasis.BingoCards.Card.BingoButton
{
    public enum BingoButtonTypes
    {
        Gold,
        Default
    }
}
