/*
 * Holds the cards completed by a power-up, as an int array.
 */
namespace BB.Bingo.RoomModules.Lightning.Common.Models
{
    public class LightningPowerUpCompletedCardsModel
    {
        public int[] cardsCompletedByPowerUp;
    }
}
