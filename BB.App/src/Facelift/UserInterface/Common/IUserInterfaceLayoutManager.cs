/*
 * Positions user interface views through overloaded Arrange methods, one for each view type. It
 * answers whether a horizontal span, a scene node or a content view lies in the viewport, and
 * holds settable view contexts for popups and the main view.
 */
using BB.App.Facelift.UserInterface.Featured.Views;
using BB.App.Facelift.UserInterface.HotAirBalloon.Views;
using BB.App.Facelift.UserInterface.Options.Views;
using BB.App.Facelift.UserInterface.SocialBubble.Views;
using BB.App.Facelift.UserInterface.Widgets.Views;
using BB.Assets;
using BB.Controllers;

namespace BB.App.Facelift.UserInterface.Common
{
    public interface IUserInterfaceLayoutManager 
    {
        IViewContext PopupViewContext { get; set; }

        IViewContext ViewContext { get; set; }

        void Arrange(IUserInterfaceWidgetsView view);

        void Arrange(IFeaturedBoatsView view);

        void Arrange(ISocialBubbleView view);

        void Arrange(IHotAirBalloonView view);

        /// <summary>
        /// Takes only an x position and a width, so this check covers horizontal extent alone.
        /// </summary>
        bool IsInViewport(float positionX, int width);

        bool IsInViewport(global::Monosyne.Scene.V3.AbstractNode node);

        bool IsInViewport(IContentView contentView);

        void Arrange(IOptionsView view);
    }
}
