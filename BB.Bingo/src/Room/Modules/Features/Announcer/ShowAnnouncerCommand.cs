/*
 * Shows an announcer view as a popup inside the room layout's announcer container. Both overloads
 * open a view context on that container and show the popup with JustShow behavior and no overlay,
 * under the controller's StopToken. Each disposes the context once the popup task finishes. The
 * second overload first loads the view source from a resource path and shows nothing if that load
 * is cancelled.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Room.Common.Layout;
using BB.Commands;
using BB.Controllers;
using BB.Features.Resources;
using BB.UI.ShowingBehavior;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Bingo.Room.Modules.Features.Announcer
{
    internal class ShowAnnouncerCommand : IShowAnnouncerCommand
    {
        private readonly ViewContextFactory _viewContextFactory;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly ContainerNode _announcerPlaceholder;
        
        public ShowAnnouncerCommand(
            IBingoRoomLayoutView bingoRoomLayoutView,
            ViewContextFactory viewContextFactory,
            IShowPopupCommand showPopupCommand,
            ICreateResourceCommand createResourceCommand)
        {
            _viewContextFactory = viewContextFactory;
            _showPopupCommand = showPopupCommand;
            _createResourceCommand = createResourceCommand;
            // The container is looked up once here and reused by every call.
            _announcerPlaceholder = bingoRoomLayoutView.GetNode<ContainerNode>("announcer");
        }
        
        public async Task ExecuteAsync<TView>(ControllerBase controller) 
            where TView : IContentViewWithResult<Unit>
        {
            using (var announcerViewContext = _viewContextFactory(_announcerPlaceholder, "ShowAnnouncerCommand"))
            { 
                // Unlike the overload taking viewPath, this one loads and passes no view source.
                var behavior = new GenericShowingBehavior { ShowOptions = ShowingBehaviorOptions.JustShow };

                await _showPopupCommand
                    .CreateAndShowPopupAsync<TView, Unit>(
                        announcerViewContext, 
                        controller.StopToken, 
                        null, 
                        behavior,
                        OverlaySettings.NoOverlay);
            }
        }

        public async Task ExecuteAsync<TView>(ControllerBase controller, string viewPath) 
            where TView : IContentViewWithResult<Unit>
        {
            var result = await _createResourceCommand.CreateAsync<IViewSource<TView>>(viewPath, controller.StopToken);

            // A cancelled load returns before any view context is created, so nothing is shown.
            if (result.IsCancelled)
            {
                return;
            }

            // The view source stays alive until the popup completes, and the context, declared
            // second, is disposed before it.
            using (var viewSource = result.Result)
            using (var announcerViewContext = _viewContextFactory(_announcerPlaceholder, "ShowAnnouncerCommand"))
            {
                var behavior = new GenericShowingBehavior { ShowOptions = ShowingBehaviorOptions.JustShow };

                await _showPopupCommand
                    .CreateAndShowPopupAsync(announcerViewContext, 
                        controller.StopToken, 
                        viewSource.Source, 
                        null, 
                        behavior,
                        OverlaySettings.NoOverlay);
            }
        }
    }
}
