/*
 * Sets the stacking order of the lobby UI views and tests whether content lies horizontally within
 * the screen. Each Arrange overload writes a fixed DrawOrder to its view's root node: featured
 * boats 0, social bubble 1, hot air balloon 2, widgets just under half of int.MaxValue, and
 * options at that value. The node-based viewport check measures position relative to
 * ViewContext.View, so ViewContext must be assigned before it is called. All checks then use the
 * current projection width from the ScreenManager.
 */
using BB.MonosyneExt;
using BB.Assets;
using BB.Controllers;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;
using BB.App.Facelift.UserInterface.Featured.Views;
using BB.App.Facelift.UserInterface.HotAirBalloon.Views;
using BB.App.Facelift.UserInterface.Options.Views;
using BB.App.Facelift.UserInterface.SocialBubble.Views;
using BB.App.Facelift.UserInterface.Widgets.Views;

namespace BB.App.Facelift.UserInterface.Common
{
    internal class UserInterfaceLayoutManager : IUserInterfaceLayoutManager
    {
        /// <summary>
        /// Equals int.MaxValue / 2, which leaves wide room above the small orders used for the
        /// scene views.
        /// </summary>
        const int HalfMaxInt = 1073741823;
        private const int FeaturedBoatsDrawOrder = 0;
        private const int SocialBubbleDrawOrder = 1;
        private const int HotAirBalloonOrder = 2;

        // Should normally cover everything
        private const int WidgetsDrawOrder = HalfMaxInt - 1;

        /// <summary>
        /// One above WidgetsDrawOrder, so the options view ranks above the HUD widgets.
        /// </summary>
        private const int OptionsDrawOrder = HalfMaxInt;

        private readonly ScreenManager _screenManager;

        public UserInterfaceLayoutManager(ScreenManager screenManager)
        {
            _screenManager = screenManager;
        }

        public IViewContext ViewContext { get; set; }
        public IViewContext PopupViewContext { get; set; }

        public void Arrange(IUserInterfaceWidgetsView view)
        {
            view.Content.DrawOrder = WidgetsDrawOrder;
        }

        public void Arrange(IFeaturedBoatsView view)
        {
            view.Content.DrawOrder = FeaturedBoatsDrawOrder;
        }

        public void Arrange(ISocialBubbleView view)
        {
            view.Content.DrawOrder = SocialBubbleDrawOrder;
        }

        public void Arrange(IOptionsView view)
        {
            view.Content.DrawOrder = OptionsDrawOrder;
        }

        public void Arrange(IHotAirBalloonView view)
        {
            view.Content.DrawOrder = HotAirBalloonOrder;
        }

        /// <summary>
        /// Horizontal overlap test: the right edge must be past 0 and the left edge before the
        /// projection width; e.g. width 200 at x -150 gives 50 &gt; 0 (visible), while x -200 gives
        /// 0 &gt; 0 (not visible).
        /// </summary>
        public bool IsInViewport(float positionX, int width)
        {
            return positionX + width > 0 && positionX < _screenManager.Projection.Width;
        }

        public bool IsInViewport(IContentView contentView)
        {
            return IsInViewport(contentView.Content);
        }

        /// <summary>
        /// Converts the node's position into ViewContext.View coordinates and uses its bounding
        /// width; a null ViewContext would fail here.
        /// </summary>
        public bool IsInViewport(AbstractNode node)
        {
            Monosyne.Vector2D relativePosition = node.CalculateRelativePosition(ViewContext.View);
            return IsInViewport(relativePosition.X, node.BoundingRect.Width);
        }
    }
}
