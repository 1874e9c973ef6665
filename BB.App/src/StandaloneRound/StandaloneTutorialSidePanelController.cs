/*
 * Places a menu button on the canvas during the standalone tutorial and owns the menu panel
 * controller it opens. Initialization builds the button view and the child menu panel controller.
 * Start and stop attach and detach the button's click handler, its canvas presence and its
 * navigation stack registration, and Dispose frees the view. A click is sent downward as a
 * MenuButtonClickedEvent. A LoginRequestedEvent coming up from below ends the tutorial and closes
 * the session with a login reason.
 */
using BB.App.Login;
using BB.App.Panels.Side.Views;
using BB.App.StandaloneRound.Infrastructure;
using BB.App.StandaloneRound.View;
using BB.Assets;
using BB.Controllers;
using BB.Features;
using BB.Features.Communication;
using BB.Features.Communication.Authentication;
using BB.Features.Communication.Utils;
using BB.Features.Events.SidePanelEvents;
using BB.Features.Session;

namespace BB.App.StandaloneRound
{
	internal class StandaloneTutorialSidePanelController : ControllerBase
	{
        private readonly IUiFactory _uiFactory;
        private readonly ISessionEventAggregator _sessionEventAggregator;
        private readonly IControllerFactory _controllerFactory;
        private readonly NavigationStack _navigationStack;
        private readonly IStandaloneRootPathResolver _standaloneRootPathResolver;

        /// <summary>
        /// Created in OnInitialize and used by OnStart, OnStop and OnDispose, so those must run
        /// after initialization.
        /// </summary>
        private IStandaloneOpenMenuPanelButtonView _openMenuPanelButton;

        public StandaloneTutorialSidePanelController(
            IControllerFactory controllerFactory,
            NavigationStack navigationStack,
            IUiFactory uiFactory,
            ISessionEventAggregator sessionEventAggregator,
            IStandaloneRootPathResolver standaloneRootPathResolver,
            StandaloneTutorialEventAggregator eventAggregator)
		{
            _controllerFactory = controllerFactory;
            _navigationStack = navigationStack;
            _uiFactory = uiFactory;
            _sessionEventAggregator = sessionEventAggregator;
            _standaloneRootPathResolver = standaloneRootPathResolver;
        }

        protected override void OnInitialize()
		{
			// The view path comes from the root path resolver; the view is disposed only in
			// OnDispose, not in OnStop, so a restart can reuse it.
			_openMenuPanelButton = _uiFactory.Create<IStandaloneOpenMenuPanelButtonView>(
                _standaloneRootPathResolver.ResolveStandaloneMenuButtonView(), true);
			// The menu panel shares this controller's ViewContext and is added as a child, so it
			// can receive the diving event sent on click.
			InitializeMenuPanelController();
		}

        protected override void OnStart()
        {
            // Subscribing, adding to the canvas and registering in the navigation stack happen
            // together, and OnStop undoes all three so a stop/start pair never subscribes twice.
            _openMenuPanelButton.Clicked += OpenMenuButtonOnClicked;
            Canvas.AddChild(_openMenuPanelButton);
            RegisterInStack();
        }

		protected override void OnStop()
        {
            _openMenuPanelButton.Clicked -= OpenMenuButtonOnClicked;
            Canvas.RemoveChild(_openMenuPanelButton);
            UnregisterInStack();
        }

        protected override void OnDispose()
        {
            _openMenuPanelButton.Dispose();
        }

        /// <summary>
        /// Returning true marks the login request as handled here; any other event falls through to
        /// the base handler.
        /// </summary>
        protected override bool HandleEvent(IEvent e)
        {
            if (e is LoginRequestedEvent loginRequestedEvent)
            {
                HandleLoginRequestedEvent(loginRequestedEvent.LoginMode.ToOAuthType());
                return true;
            }

            return base.HandleEvent(e);
        }

        private void RegisterInStack()
        {
            _navigationStack.Register(_openMenuPanelButton);
        }

        private void UnregisterInStack()
        {
            _navigationStack.Unregister(_openMenuPanelButton);
        }

        private void InitializeMenuPanelController()
        {
            var menuPanelController = _controllerFactory.CreateEx<StandaloneTutorialMenuPanelController>()
                .WithContext(ViewContext)
                .Build();

            AddController(menuPanelController);
        }

        /// <summary>
        /// A diving event travels down to child controllers such as the menu panel rather than up
        /// to parents.
        /// </summary>
        private void OpenMenuButtonOnClicked()
		{
            DispatchDivingEvent(new MenuButtonClickedEvent());
        }

        private void HandleLoginRequestedEvent(OAuthType oAuthType)
        {
            // The completion event bubbles up before the session is closed, so parent controllers
            // learn the tutorial ended before the login flow begins.
            DispatchBubblingEvent(StandaloneTutorialCompletedEvent.Default);
            var loginData = LoginData.Create(LoginSource.Standalone);
            _sessionEventAggregator.CloseSession.Raise(oAuthType.CreateLoginReason("Standalone tutorial menu panel", loginData));
        }
    }
}
