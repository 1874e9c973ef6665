/*
 * Progress bar size for one card. The constructor's size argument is stored as BarSize.
 */
namespace BB.Bingo.RoomModules.Minions.Common.Models
{
    public class MinionsProgressBarConfigModel
    {
        public readonly int CardId;
        public readonly int BarSize;

        public MinionsProgressBarConfigModel(int cardId, int size)
        {
            CardId = cardId;
            BarSize = size;
        }
    }
}
