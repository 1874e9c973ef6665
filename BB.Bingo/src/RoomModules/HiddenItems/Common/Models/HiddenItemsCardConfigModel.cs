/*
 * Holds the hidden-items config for one card: its number and its per-daub settings.
 */
namespace BB.Bingo.RoomModules.HiddenItems.Common.Models
{
    public class HiddenItemsCardConfigModel
    {
        public int cardNumber;
        public HiddenItemsDaubConfigModel[] daubsConfig;
    }
}
