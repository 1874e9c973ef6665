/*
 * Top panel: exposes placeholder containers where each widget is mounted, moves the panel in or
 * out, and hides its background. It also toggles the piggy icon, VIP logo and coins widget, and
 * reports the VIP logo state through two separate properties.
 */
using BB.Assets;
using Monosyne.Scene.V3;

namespace BB.Features.TopPanel.Views
{
    public interface ITopPanelView : IContentView
    {
        ContainerNode ExperiencePlaceholder { get; }
        ContainerNode CoinsPlaceholder { get; }
        ContainerNode CreditsPlaceholder { get; }
        ContainerNode PowerUpsPlaceholder { get; }
        ContainerNode BoostPlaceholder { get; }
        ContainerNode OneRewardPlaceholder { get; }
        ContainerNode PiggyPlaceholder { get; }
        bool IsVipLogoShown { get; }
        bool IsVipLogoHidden { get; }

        void MoveIn();

        void MoveOut();

        void HideBackground();

        void ShowPiggyIcon();

        void HidePiggyIcon();

        void ShowVipLogo();

        void HideVipLogo();

        void SetCoinsWidgetVisibility(bool visible);
    }
}
