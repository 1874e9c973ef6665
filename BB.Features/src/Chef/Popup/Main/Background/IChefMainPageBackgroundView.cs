/*
 * Switches the background to main, animated by default, and sets the main background content view.
 */
using Core;
using BB.Assets;
using BB.Features.Chef.Domain.Models;
using BB.Features.Views;

namespace BB.Features.Chef.Popup.Main.Background
{
    internal interface IChefMainPageBackgroundView
    {
        void GoToMain(AppearanceEffect effect = AppearanceEffect.Animated);
        void SetMainBackground(IContentView mainBackground);
    }
}
