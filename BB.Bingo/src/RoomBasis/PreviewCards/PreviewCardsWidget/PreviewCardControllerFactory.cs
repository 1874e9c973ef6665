/*
 * Builds a preview-cards controller of the type argument through the create-controller command,
 * passing null first, then the caller's view context and canvas, and casts the created controller
 * to PreviewCardsControllerBase.
 */
using BB.Bingo.RoomBasis.BingoCards.Common;
using BB.Commands;
using BB.Controllers;
using Ioc;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomBasis.PreviewCards.PreviewCardsWidget
{
    internal class PreviewCardControllerFactory<TPreviewCardController>: IPreviewCardControllerFactory where TPreviewCardController: PreviewCardsControllerBase
    {
        private readonly ICreateControllerCommand _createControllerCommand;
        
        public PreviewCardControllerFactory(ICreateControllerCommand createControllerCommand)
        {
            _createControllerCommand = createControllerCommand;
        }

        public PreviewCardsControllerBase CreatePreviewCardController(IViewContext viewContext, ContainerNode canvas)
        {
            return (PreviewCardsControllerBase)_createControllerCommand.CreateController<TPreviewCardController>(null, viewContext, canvas);
        }
    }
}
