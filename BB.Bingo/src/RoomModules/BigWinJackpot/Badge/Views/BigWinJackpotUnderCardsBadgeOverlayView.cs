/*
 * Wraps the jackpot badge overlay drawn under the cards; the constructor looks up its indicator_ph
 * node once and exposes it, so callers can place the indicator into that container.
 */
using BB.Assets;
using BB.MonosyneExt;
using Monosyne.Content;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.BigWinJackpot.Badge.Views
{
    /// <summary>
    /// Overlay drawn below the cards; its placeholder hosts the indicator.
    /// </summary>
    internal class BigWinJackpotUnderCardsBadgeOverlayView : UiControl, IBigWinJackpotUnderCardsBadgeOverlayView
    {
        public BigWinJackpotUnderCardsBadgeOverlayView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            IndicatorPlaceholder = _rootNode.FindById<ContainerNode>("indicator_ph");
        }

        public ContainerNode IndicatorPlaceholder { get; }
    }
}
