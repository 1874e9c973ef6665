/*
 * Shows the standalone tutorial's menu button on the canvas and turns its clicks into a diving
 * OpenSideMenuEvent. A menu panel child controller is created at initialization and shares this
 * controller's view context. The button is created once in initialization. Start attaches it and
 * registers it in the navigation stack, stop reverses both, and dispose releases it. A login
 * request event that reaches this controller ends the tutorial: it bubbles a completion event and
 * closes the session with a standalone login reason.
 */
using BB.App.Login;
using BB.App.Panels.Side.Views;
using BB.App.StandaloneTutorial.Infrastructure;
using BB.App.StandaloneTutorial.View;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Communication;
using BB.Features.Communication.Authentication;
using BB.Features.Communication.Utils;
using BB.Features.Events.SidePanelEvents;
using BB.Features.Session;

namespace BB.App.StandaloneTutorial
{
    internal class StandaloneTutorialSidePanelController : ControllerBase
    {
        private readonly IUiFactory _uiFactory;
        private readonly ISessionEventAggregator _sessionEventAggregator;
        private readonly IControllerFactory _controllerFactory;
        private readonly NavigationStack _navigationStack;
        private readonly IStandaloneRootPathResolver _standaloneRootPathResolver;

        private IStandaloneOpenMenuPanelButtonView _openMenuPanelButton;

        public StandaloneTutorialSidePanelController(
            IControllerFactory controllerFactory,
            NavigationStack navigationStack,
            IUiFactory uiFactory,
            ISessionEventAggregator sessionEventAggregator,
            IStandaloneRootPathResolver standaloneRootPathResolver)
        {
            _controllerFactory = controllerFactory;
            _navigationStack = navigationStack;
            _uiFactory = uiFactory;
            _sessionEventAggregator = sessionEventAggregator;
            _standaloneRootPathResolver = standaloneRootPathResolver;
        }

        protected override void OnInitialize()
        {
            // The view is created during initialization because OnStart, OnStop and OnDispose all
            // use this field without a null check.
            _openMenuPanelButton = _uiFactory.Create<IStandaloneOpenMenuPanelButtonView>(
                _standaloneRootPathResolver.ResolveStandaloneMenuButtonView(), true);
            InitializeMenuPanelController();
        }

        protected override void OnStart()
        {
            _openMenuPanelButton.Clicked += OpenMenuButtonOnClicked;
            Canvas.AddChild(_openMenuPanelButton);
            RegisterInStack();
        }

        protected override void OnStop()
        {
            // Unsubscribing mirrors the subscription in OnStart, so a stop followed by another
            // start leaves exactly one handler attached.
            _openMenuPanelButton.Clicked -= OpenMenuButtonOnClicked;
            Canvas.RemoveChild(_openMenuPanelButton);
            UnregisterInStack();
        }

        protected override void OnDispose() => _openMenuPanelButton.Dispose();

        protected override bool HandleEvent(IEvent e)
        {
            // Returning true marks the login request as handled here. Every other event goes to
            // the base handler.
            if (e is LoginRequestedEvent loginRequestedEvent)
            {
                HandleLoginRequestedEvent(loginRequestedEvent.LoginMode);
                return true;
            }

            return base.HandleEvent(e);
        }

        private void RegisterInStack() => _navigationStack.Register(_openMenuPanelButton);

        private void UnregisterInStack() => _navigationStack.Unregister(_openMenuPanelButton);

        private void InitializeMenuPanelController()
        {
            var controller = _controllerFactory.CreateEx<StandaloneTutorialMenuPanelController>()
                .WithContext(ViewContext)
                .Build();
            AddController(controller);
        }

        private void OpenMenuButtonOnClicked() => DispatchDivingEvent(new OpenSideMenuEvent());

        private void HandleLoginRequestedEvent(LoginMode loginMode)
        {
            // The completion event is dispatched before the session is closed, so ancestors learn
            // the tutorial ended before the session teardown is requested.
            DispatchBubblingEvent(StandaloneTutorialCompletedEvent.Default);
            var standaloneLoginData = LoginData.Create(LoginSource.Standalone);
            _sessionEventAggregator.CloseSession.Raise(
                loginMode.CreateLoginReason("Standalone tutorial menu panel", standaloneLoginData));
        }
    }
}
