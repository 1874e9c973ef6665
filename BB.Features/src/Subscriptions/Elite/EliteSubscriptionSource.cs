/*
 * Callers that open Elite screens; IShowEliteBenefitsCommand takes one as its source.
 */
namespace BB.Features.Subscriptions.Elite
{
    public enum EliteSubscriptionSource
    {
        BlitzyFortuneEliteBanner,
        BlitzyFortuneSummaryBanner,
        BlitzyFortuneHighPrizeCollectIncentive
    }
}
