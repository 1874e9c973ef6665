// ReSharper disable once CheckNamespace

namespace BB.Features.GiftCenter {
    /// <summary>
    /// ProcessTutorialShown records that the tutorial has been shown.
    /// </summary>
    public interface IGiftCenterTutorialConfig {
        bool ShowTutorialFirst { get; }
        void ProcessTutorialShown();
    }
}
