/*
 * Two outcome enums: a plain success flag for responses and a more detailed purchase result.
 */
namespace BB.Features.Market.Common.Models
{
    internal enum MarketResponseStatus
    {
        Failed,
        Success
    }
    
    internal enum MarketPurchaseStatus
    {
        Failed,
        Success,
        NotEnoughPoints,
        OfferChanged
    }
}
