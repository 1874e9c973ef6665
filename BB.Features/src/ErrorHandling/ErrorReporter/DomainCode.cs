/*
 * Error domains with explicit codes 1 to 18. No member has 0, so default(DomainCode) names none of
 * them, and the codes stay fixed whatever order the members are in.
 */
namespace BB.Features.ErrorHandling.ErrorReporter
{
    public enum DomainCode
    {
        Resources = 1,
        Payments = 2,
        FeaturedSystem = 3,
        Cities = 4,
        Networking = 5,
        Ixtalor = 6,
        StyleUi = 7,
        TileStore = 8,
        FrameRateAnalytics = 9,
        VideoAds = 10,
        Chef = 11,
        DailyWheel = 12,
        FasterProgression = 13,
        Pvp = 14,
        Quests = 15,
        GameLinks = 16,
        MemoryLeaks = 17,
        BlitzyFortune = 18,
    }
}
