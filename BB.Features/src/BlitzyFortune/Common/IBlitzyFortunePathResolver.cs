/*
 * Two Blitzy Fortune path resolvers, both extending the bundle id provider: one for the feature
 * rules view, the other for the main background, PrsStatus and daily credits widget views.
 */
namespace BB.Features.BlitzyFortune.Common
{
    internal interface IBlitzyFortuneInstructionsPathResolver: IBlitzyFortuneBundleIdProvider
    {
        string GetFeatureRulesViewPath();
    }

    internal interface IBlitzyFortuneMainPathResolver: IBlitzyFortuneBundleIdProvider
    {
        string GetBackgroundMainViewPath();
        string GetPrsStatusViewPath();
        string GetDailyCreditsWidgetViewPath();
    }
}
