/*
 * Contract for building the preview-cards child controller on a given view context and canvas.
 */
using BB.Bingo.RoomBasis.PreviewCards.PreviewCardsWidget;
using BB.Controllers;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomBasis.PreviewCards.PreviewCardsWidget
{
    internal interface IPreviewCardControllerFactory
    {
        PreviewCardsControllerBase CreatePreviewCardController(IViewContext viewContext, ContainerNode canvas);
    }
}
