/*
 * Builds a preview cards controller from a view context and a container node canvas.
 */
using BB.Controllers;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomBasis.PreviewCards.PreviewCardsWidget
{
    internal interface IPreviewCardControllerFactory
    {
        PreviewCardsControllerBase CreatePreviewCardController(IViewContext viewContext, ContainerNode canvas);
    }
}
