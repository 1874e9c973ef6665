/*
 * Currency kinds with explicit values; no member uses 1, so Coins starts at 2.
 */
namespace BB.Features.Payments.Flows.Modules.InGameCurrency.Models
{
    public enum CurrencyType
    {
        Unknown = 0,
        Coins = 2,
        Credits = 3,
        Powerups = 4
    }
}
