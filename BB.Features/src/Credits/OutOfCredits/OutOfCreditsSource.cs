/*
 * Names the purchase that ran out of credits. Undefined is the default zero value.
 */
namespace BB.Features.Credits.OutOfCredits
{
    public enum OutOfCreditsSource
    {
        Undefined,
        BffCardsPurchase,
        LegacyCardsPurchase,
        DauberPurchase,
        EmoticonsPurchase
    }
}
