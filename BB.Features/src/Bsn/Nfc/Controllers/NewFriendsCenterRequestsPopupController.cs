/*
 * Hosts the requests tab as a popup. OnInitialize creates the requests view and sets its
 * navigation buttons from the standalone flag, and OnStart adds a
 * NewFriendsCenterRequestsController that fills that same view, then shows the popup with
 * tap-outside closing disabled. When the show call returns, the controller completes with
 * Unit.Nothing, or cancels if it has died. This controller, not the child, disposes the view.
 */
namespace BB.Features.Bsn.Nfc.Controllers
{
    using BB.Commands;
    using BB.Controllers;
    using BB.Features.Bsn.Nfc.Views;
    using BB.UI.ShowingBehavior;
    using Monosyne;

    public class NewFriendsCenterRequestsPopupController : ControllerWithResultBase<Unit>
    {
        private readonly Parameters _parameters;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly INewFriendsCenterViewsFactory _friendsCenterViewsFactory;
        private readonly IShowPopupCommand _showPopupCommand;
        private INewFriendsCenterRequestsView _newFriendsCenterRequestsView;


        public NewFriendsCenterRequestsPopupController(
            Parameters parameters,
            ICreateControllerCommand createControllerCommand,
            INewFriendsCenterViewsFactory friendsCenterViewsFactory,
            IShowPopupCommand showPopupCommand)
        {
            _parameters = parameters;
            _createControllerCommand = createControllerCommand;
            _friendsCenterViewsFactory = friendsCenterViewsFactory;
            _showPopupCommand = showPopupCommand;
        }

        protected override void OnInitialize()
        {
            // Created in OnInitialize so it exists before OnStart hands it to the child
            // controller.
            _newFriendsCenterRequestsView = _friendsCenterViewsFactory.CreateNewFriendsCenterRequestsView();
            _newFriendsCenterRequestsView.NavigationComponent.SetupNavigationButtons(_parameters.IsStandalone);
        }

        protected override async void OnStart()
        {
            var controllerParameters = new NewFriendsCenterRequestsController.Parameters(_newFriendsCenterRequestsView);
            _createControllerCommand.CreateAndAddController<NewFriendsCenterRequestsController, NewFriendsCenterRequestsController.Parameters>(
                this, controllerParameters, null, ViewContext);

            await _showPopupCommand.ShowPopupAsync(_newFriendsCenterRequestsView, ViewContext, StopToken,
                        ShowingBehaviors.DefaultNoTapOutside);
            // Checked after the await because the controller may have been stopped while the popup
            // was showing.
            if (IsControllerDead)
            {
                Cancel();
                return;
            }

            Complete(Unit.Nothing);
        }

        protected override void OnStop()
        {
        }

        protected override void OnDispose()
        {
            _newFriendsCenterRequestsView.Dispose();
            _newFriendsCenterRequestsView = null;
        }

        public sealed class Parameters
        {
            public readonly bool IsStandalone;

            // BB.App's OpenFriendsCenterCommand names the flag requestsReceived: the popup opened alone on the
            // received requests.
            public Parameters(bool requestsReceived)
            {
                IsStandalone = requestsReceived;
            }
        }
    }
}
