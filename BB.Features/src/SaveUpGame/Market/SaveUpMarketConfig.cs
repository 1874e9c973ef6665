/*
 * Holds the market's shelf layout, with a shared default of four shelves of four slots.
 */
namespace BB.Features.SaveUpGame.Market
{
    internal class SaveUpMarketConfig
    {
        public int ShelfCount;
        public int ShelfSize;

        public static readonly SaveUpMarketConfig Default = new SaveUpMarketConfig
        {
            ShelfCount = 4,
            ShelfSize = 4
        };
    }
}
