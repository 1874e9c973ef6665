/*
 * Overlay for the stars header that gives, per milestone, a tooltip world position and a tooltip
 * placeholder container.
 */
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomBasis.Header.HeaderTable.RegularWithStars.Views;

internal interface IHeaderWithStarsOverlayView : IContentView, IDisposableOwner {
    Vector2D GetTooltipWorldPosition(int milestone);
    ContainerNode GetTooltipPlaceholder(int milestone);
}
