/*
 * Album inflow settings: the trading switch read by IsTradingEnabled, plus crafting data.
 */
#pragma warning disable 649

namespace BB.Features.Albums.Common.Communication
{
    public class Inflow
    {
        public Trading trading;
        public CraftingDto crafting;
    }
}
