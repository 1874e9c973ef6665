/*
 * One content view that exposes both the main page and kitchen page backgrounds.
 */
using BB.Assets;
using BB.Features.Chef.Domain.Models;
using BB.Features.Chef.Popup.Kitchen.Background;
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.Background
{
    internal interface IChefMainAndKitchenPageBackgroundView : IContentView
    {
        IChefMainPageBackgroundView MainPageBackground { get; }
        IChefKitchenPageBackgroundView KitchenPageBackground { get; }
    }
}
