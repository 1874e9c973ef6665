/*
 * Per-card settings: card id, progress bar size and daub values.
 */
namespace BB.Bingo.RoomModules.Lightning.Common.Models
{
    public class LightningCardConfigModel
    {
        public int cardId;
        public int progressBarSize;
        public int[] daubValues;
    }
}
