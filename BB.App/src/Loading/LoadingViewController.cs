/*
 * Shows the loading view and hosts an FTUE part-loading controller inside the view's progress bar
 * container. A support button appears once a last user id is known. That id is checked at start
 * and again on every change. The ValueChanged and SupportClicked subscriptions made in OnStart are
 * removed in OnStop, and the view is disposed in OnDispose.
 */
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Ftue.PartLoading;
using BB.Features.Settings;
using BB.Features.Support;

namespace BB.App.Loading
{
    public class LoadingViewController : ControllerBase
    {
        private readonly IUiFactory _uiFactory;
        private readonly IOpenSupportPageCommand _openSupportPageCommand;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly ApplicationSettings _applicationSettings;
        private ILoadingView _view;

        public LoadingViewController(IUiFactory uiFactory, IOpenSupportPageCommand openSupportPageCommand, ICreateControllerCommand createControllerCommand, ApplicationSettings applicationSettings)
        {
            _uiFactory = uiFactory;
            _openSupportPageCommand = openSupportPageCommand;
            _createControllerCommand = createControllerCommand;
            _applicationSettings = applicationSettings;
        }

        protected override void OnInitialize()
        {
            // The view must exist before the child controller is created, because its
            // ProgressBarContainer becomes the child's canvas.
            _view = _uiFactory.Create<ILoadingView>();
            _createControllerCommand.CreateAndAddController<FtuePartLoadingController, FtuePartLoadingControllerParameters>(this,
                                                                                                                           new FtuePartLoadingControllerParameters(),
                                                                                                                           prepareAction: null,
                                                                                                                           viewContext: ViewContext,
                                                                                                                           canvas: _view.ProgressBarContainer,
                                                                                                                           container: null);
        }

        protected override void OnStart()
        {
            _applicationSettings.LastUserId.ValueChanged += OnUserIdUpdated;
            _view.SupportClicked += OnSupportClicked;
            // Checks the id already stored before the subscription, so a user known from an
            // earlier session sees the button right away.
            TryShowSupportButton(_applicationSettings.LastUserId.Value);

            Canvas.AddChild(_view);
        }

        protected override void OnStop()
        {
            _applicationSettings.LastUserId.ValueChanged -= OnUserIdUpdated;
            _view.SupportClicked -= OnSupportClicked;

            Canvas.RemoveChild(_view);
        }

        protected override void OnDispose()
        {
            _view.Dispose();
        }

        /// <summary>
        /// async void event handler. The support page opens with this controller's view context and
        /// stop token.
        /// </summary>
        private async void OnSupportClicked()
        {
            await _openSupportPageCommand.ExecuteAsync(ViewContext, StopToken);
        }
        
        private void OnUserIdUpdated(string userId)
        {
            TryShowSupportButton(userId);
        }

        private void TryShowSupportButton(string userId)
        {
            // A null id leaves the button as it is. This code only shows the button and never
            // hides it.
            if (userId is not null)
            {
                _view.ShowSupportButton();
            }
        }
    }
}
