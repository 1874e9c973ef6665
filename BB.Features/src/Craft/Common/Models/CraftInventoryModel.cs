/*
 * Immutable pair of event and market symbol balances. Step models hold two of them to give the
 * inventory before and after a change.
 */
namespace BB.Features.Craft.Common.Models
{
    public class CraftInventoryModel
    {
        #region Fields
        
        public readonly int EventSymbolsBalance;
        public readonly int MarketSymbolsBalance;
        
        #endregion
        
        public CraftInventoryModel
            (
                int eventSymbolsBalance,
                int marketSymbolsBalance
            )
        {
            EventSymbolsBalance = eventSymbolsBalance;
            MarketSymbolsBalance = marketSymbolsBalance;
        }
    }
}
