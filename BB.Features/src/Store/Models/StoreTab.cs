namespace BB.Features.Store.Models
{
    /// <summary>
    /// Defines tabs in store popup
    /// </summary>
    public enum StoreTab
    {
        /// <summary>
        /// Undefined default value
        /// </summary>
        Undefined = 0,
        /// <summary>
        /// Tab values follow Undefined in declaration order, starting at 1.
        /// </summary>
        Credits,
        Coins,
        PowerUps,
        Boosts,
        Money,
        // The name of Coins that BB.App's Facelift coins and power-ups widgets use.
        Chips = Coins,
        // The legacy games' store tabs (BB.App Games/GameController).
        BingoCash = 6,
        BingoPoints = 7
    }
}
