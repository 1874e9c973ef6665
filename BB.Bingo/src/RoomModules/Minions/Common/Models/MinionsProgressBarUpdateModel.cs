/*
 * A progress bar change for one card, carrying the amount from the update DTO.
 */
namespace BB.Bingo.RoomModules.Minions.Common.Models
{
    public class MinionsProgressBarUpdateModel
    {
        public readonly int CardId;
        public readonly int Amount;

        public MinionsProgressBarUpdateModel(int cardId, int amount)
        {
            CardId = cardId;
            Amount = amount;
        }
    }
}
