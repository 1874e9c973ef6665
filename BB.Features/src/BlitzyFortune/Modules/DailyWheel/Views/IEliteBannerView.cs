/*
 * Elite banner view with separate show and hide calls for the banner and for its overlay.
 */
using BB.Assets;

namespace BB.Features.BlitzyFortune.Modules.DailyWheel.Views {
    internal interface IEliteBannerView : IContentView {
        void ShowBanner();
        void HideBanner();
        void ShowOverlay();
        void HideOverlay();
    }
}
