/*
 * Overlay view that exposes start and finish placeholder container nodes.
 */
using BB.Assets;
using Core;
using Monosyne.Scene.V3;

namespace BB.Features.Store.Extensions.Freebies.CollectRewards.Views
{
    internal interface IFreebiesVipIconOverlayView : IContentView
    {
        ContainerNode StartPlaceholder { get; }
        ContainerNode FinishPlaceholder { get; }
    }
}
