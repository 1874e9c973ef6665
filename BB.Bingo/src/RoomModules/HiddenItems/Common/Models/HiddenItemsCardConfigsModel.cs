/*
 * Message payload: a symbolsForBingo count and one config entry per card.
 */
namespace BB.Bingo.RoomModules.HiddenItems.Common.Models
{
    public class HiddenItemsCardConfigsModel
    {
        public int symbolsForBingo; 
        public HiddenItemsCardConfigModel[] cardsConfig;
    }
}
