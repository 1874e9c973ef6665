/*
 * Banners panel content view: it appears with an effect, shows, hides, blocks events and plays an
 * extra dish swipe animation.
 */
using BB.Assets;
using BB.Features.Views;

namespace BB.Features.Chef.Popup.Main.BannersPanel
{
    internal interface IChefBannersPanelView : IContentView
    {
        void Appear(AppearanceEffect effect);
       
        void Show();
        void Hide();
        void BlockEvents(bool locked);

        void ShowExtraDishRewardSwipeAnimation(int order);
    }
}
