/*
 * Data shapes for barrels completed on each card: per card id, a list of completed barrels with
 * type, value and the number of daubs a power-up handled.
 */
namespace BB.Bingo.RoomModules.Pirate.Common.Models
{
    internal class PirateCompletedBarrelsModel
    {
        public PirateCardCompletedBarrelsModel[] cardBarrels;
    }

    internal class PirateCardCompletedBarrelsModel
    {
        public int cardId;
        public PirateCardCompletedBarrelModel[] completedBarrels;
    }

    internal class PirateCardCompletedBarrelModel
    {
        public PirateBarrelType type;
        public int value;
        public int daubsCountProcessedByPowerUp;
    }
}
