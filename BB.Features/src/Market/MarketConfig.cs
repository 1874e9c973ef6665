
/*
 * Market tuning values; the shared Default uses a shelf of 4 and a 2000 ms balance update.
 */
namespace BB.Features.Market
{
    internal class MarketConfig
    {
        public int ShelfSize;
        public int BalanceUpdateDurationMs;
        public static readonly MarketConfig Default = new()
        {
            ShelfSize = 4,
            BalanceUpdateDurationMs = 2000,
        };
    }
}
