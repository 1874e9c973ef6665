// ReSharper disable once CheckNamespace
namespace BB.Features.Ftue.Analytics {
    /// <summary>
    /// The standalone tutorial's call form of the preloader impression: it names the flag
    /// isSlotPreloadSendedAfterPortal (the StandaloneRound copy passes the same true positionally).
    /// </summary>
    public static class FtueAnalyticsExtensions {
        public static void SendCatalinaPreloaderImpression(this IFtueAnalytics analytics, bool isSlotPreloadSendedAfterPortal) =>
            analytics.SendCatalinaPreloaderImpression(isScriptedRoundAvailable: isSlotPreloadSendedAfterPortal);
    }
}
