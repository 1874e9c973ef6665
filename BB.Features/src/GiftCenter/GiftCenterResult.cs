// ReSharper disable once CheckNamespace
namespace BB.Features.GiftCenter {
    /// <summary>
    /// Outcome of opening the gift center; Failed is the default value.
    /// </summary>
    public enum GiftCenterResult {
        Failed,
        Completed,
        GiftSent,
        NoSocialNetworkPermissions,
        CityLoadingStarted,
        Closed,
        // The legacy map's animation service (BB.App Map/Bingo) skips its flow on it.
        Selection
    }
}
