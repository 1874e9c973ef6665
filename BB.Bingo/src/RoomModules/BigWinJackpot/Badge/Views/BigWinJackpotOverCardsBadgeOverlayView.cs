/*
 * Wraps the overlay scene drawn above the cards and gives access to its "notification_ph"
 * container.
 */
using BB.Assets;
using BB.MonosyneExt;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.BigWinJackpot.Badge.Views
{
    /// <summary>
    /// Overlay drawn above the cards; its placeholder hosts the win notifications.
    /// </summary>
    internal class BigWinJackpotOverCardsBadgeOverlayView : UiControl, IBigWinJackpotOverCardsBadgeOverlayView
    {
        public BigWinJackpotOverCardsBadgeOverlayView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            // The lookup runs once, in the constructor, so the getter-only property returns this
            // same node on every read.
            NotificationPlaceholder = _rootNode.FindById<ContainerNode>("notification_ph");
        }

        public ContainerNode NotificationPlaceholder { get; }
    }
}
