namespace BB.Features.Craft.MiniGame.Common
{
    /// <summary>
    /// The mini game controller's form of UpdateInventory: the balances as symbolsBalance and
    /// marketSymbolsBalance.
    /// </summary>
    internal static class CraftLevelContextExtensions
    {
        public static void UpdateInventory(this ICraftLevelContext context, int? symbolsBalance = null,
            int? marketSymbolsBalance = null) =>
            context.UpdateInventory(newEventSymbolsData: symbolsBalance, newMarketSymbolsBalance: marketSymbolsBalance);
    }
}
