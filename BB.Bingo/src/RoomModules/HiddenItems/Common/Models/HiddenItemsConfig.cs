/*
 * Hidden-items tuning values. Default sets a 500 ms panel fly duration and a StartHighMods value
 * of 3.
 */
namespace BB.Bingo.RoomModules.HiddenItems.Common.Models
{
    internal class HiddenItemsConfig
    {
        public static readonly HiddenItemsConfig Default = new HiddenItemsConfig()
        {
            RoundItemFlyPanelDurationMs = 500,
            StartHighMods = 3
        };
        
        public int RoundItemFlyPanelDurationMs;
        public int StartHighMods;
    }
}
