// ReSharper disable once CheckNamespace
namespace BB.Features.GiftCenter {
    /// <summary>
    /// Failure kinds of the gift center, from loading to permissions and maintenance.
    /// </summary>
    public enum GiftCenterError {
        GetGiftCenterFailed,
        RequestFriendsFailed,
        NoPermissions,
        UnderMaintenance
    }
}
