/*
 * Banner with a write-only title, description, timer text and visibility and banner style, plus a
 * frame pulse and set and remove calls for a special content view.
 */
using BB.Assets;
using Monosyne;

namespace BB.Features.Albums.Common.Layout.Crafting.Views
{
    public interface ISpecialEventBannerView
    {
        string Title { set; }

        string Description { set; }

        bool TimerVisible { set; }

        BannerViewType BannerView { set; }

        string TimerText { set; }

        IFramePulse FramePulse { get; }

        void SetSpecialBanner(IContentView contentView);
        void RemoveSpecialBanner();
    }
}
