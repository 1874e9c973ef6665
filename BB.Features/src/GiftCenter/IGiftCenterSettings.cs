// ReSharper disable once CheckNamespace

namespace BB.Features.GiftCenter {
    /// <summary>
    /// Gift center capability switches for the center itself, sending and requesting gifts, and
    /// social features.
    /// </summary>
    public interface IGiftCenterSettings {
        bool SupportsGiftCenter { get; }
        bool SupportsSendGifts { get; }
        bool SupportsRequestGifts { get; }
        bool SupportsShowingSocialFeatures { get; }
        bool SupportsGiftsWithoutSocialFeatures { get; }
    }
}
