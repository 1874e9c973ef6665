// ReSharper disable once CheckNamespace
namespace BB.Features.GiftCenter {
    /// <summary>
    /// Tabs of the gift center.
    /// </summary>
    public enum GiftCenterTab {
        Inbox,
        SendRequestGift
    }
}
