/*
 * Writes a card's modifiers to the log as a single info line that also carries the card id.
 */
using System.Text;
using XLog;
using BB.Utils;

namespace BB.Bingo.RoomBasis.BingoCards.Card.Extensions
{
    public static class BingoCardModelExtensions
    {
        public static void LogSquareCardModifiers(this BingoCardModel cardModel, Logger logger)
        {
            var mods = new StringBuilder();
            cardModel.Mods.ForEach(m => mods.AppendFormat("{0}:{1}; ", m.Type, cardModel.CardId));
            logger.Info(string.Format("Card modifiers: cardId: {0}, modifiers: {1}", cardModel.CardId, mods));
        }
    }
}
