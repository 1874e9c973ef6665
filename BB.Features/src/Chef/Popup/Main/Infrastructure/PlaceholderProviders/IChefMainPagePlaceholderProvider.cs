/*
 * Declares eleven getter-only ContainerNode properties, one for each named slot on the main page.
 * The three header placeholders line up with the non-Undefined values of ChefHeaderType: Regular,
 * SecretCategory and CookOffChallenge. Because there are no setters, callers of this interface
 * cannot reassign a slot.
 */
using Monosyne.Scene.V3;

namespace BB.Features.Chef.Popup.Main.Infrastructure.PlaceholderProviders
{
    internal interface IChefMainPagePlaceholderProvider
    {
        ContainerNode MenuPlaceholder { get; }
        ContainerNode BannersPanelPlaceholder { get; }
        ContainerNode BackgroundPlaceholder { get; }
        ContainerNode CookingPopupPlaceholder { get; }
        ContainerNode OverlayPlaceholder { get; }
        ContainerNode RegularHeaderPlaceholder { get; }
        ContainerNode SecretCategoryHeaderPlaceholder { get; }
        ContainerNode CookOffChallengeHeaderPlaceholder { get; }
        ContainerNode SecretCategoryUnlockAnimationPlaceholder { get; }
        ContainerNode TiersButtonPlaceholder { get; }
        ContainerNode SpecialDishLogoPlaceholder { get; }
    }
}
