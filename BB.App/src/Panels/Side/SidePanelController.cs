namespace BB.App.Panels.Side
{
    using BB.App.Panels.Side.Menu;
    using BB.App.Panels.Side.Views;
    using BB.Assets;
    using BB.Commands;
    using BB.Controllers;
    using BB.Features.Events.SidePanelEvents;
    using BB.Features.VipChat.Infrastructure;

    /// <summary>
    /// Side panel holding the menu button. It creates the menu panel controller as a child and,
    /// while VIP chat is available, shows the unread-messages indication.
    /// </summary>
    public class SidePanelController : ControllerBase
    {
        private readonly Parameters _parameters;
        private readonly IMenuPanelPathResolver _pathResolver;
        private readonly IUiFactory _uiFactory;
        private readonly ICreateControllerCommand _createControllerCommand;
        private readonly IVipChatStateProvider _vipChatStateProvider;
        private IOpenMenuPanelButtonView _openMenuPanelButton;
        private VipChatMessagesIndicationController _vipChatMessagesIndicationController;

        protected readonly IControllerFactory ControllerFactory;
        protected readonly NavigationStack NavigationStack;

        public SidePanelController(IControllerFactory controllerFactory,
            NavigationStack navigationStack,
            Parameters parameters,
            IMenuPanelPathResolver pathResolver,
            IUiFactory uiFactory,
            ICreateControllerCommand createControllerCommand,
            IVipChatStateProvider vipChatStateProvider)
        {
            _parameters = parameters;
            this.ControllerFactory = controllerFactory;
            this.NavigationStack = navigationStack;
            _pathResolver = pathResolver;
            _uiFactory = uiFactory;
            _createControllerCommand = createControllerCommand;
            _vipChatStateProvider = vipChatStateProvider;
        }

        private bool IsVipChatAvailable => _vipChatStateProvider.IsAvailable;

        protected override void OnInitialize()
        {
            _openMenuPanelButton = _uiFactory.Create<IOpenMenuPanelButtonView>(_pathResolver.GetMenuButtonViewPath(), true);
            // The menu panel is created once at initialization and receives the same Parameters,
            // so it is told whether the panel is in a game.
            InitializeMenuPanelController();
        }

        protected override void OnStart()
        {
            _openMenuPanelButton.Clicked += OpenMenuButtonOnClicked;
            _vipChatStateProvider.AvailabilityChanged += OnVipChatAvailabilityChanged;

            Canvas.AddChild(_openMenuPanelButton);

            RegisterInStack();
            // This runs at every start and on every availability change. While chat stays
            // available, each call creates and adds another indication controller, and the field
            // keeps only the most recent one.
            ProcessVipChatMessagesIndication();
        }

        protected override void OnStop()
        {
            _openMenuPanelButton.Clicked -= OpenMenuButtonOnClicked;
            _vipChatStateProvider.AvailabilityChanged -= OnVipChatAvailabilityChanged;
            Canvas.RemoveChild(_openMenuPanelButton);
            UnregisterInStack();
        }

        protected override void OnDispose()
        {
            this._openMenuPanelButton.Dispose();
        }

        protected override bool HandleEvent(IEvent e)
        {
            if (e is ShowMenuButtonEvent)
            {
                _openMenuPanelButton.Hidden = false;
                // Both show and hide are consumed here, so a parent handler never sees them.
                return true;
            }

            if (e is HideMenuButtonEvent)
            {
                _openMenuPanelButton.Hidden = true;
                return true;
            }

            return base.HandleEvent(e);
        }

        private void OpenMenuButtonOnClicked()
        {
            // A diving event travels down to the child controllers, which includes the menu panel
            // created in InitializeMenuPanelController.
            this.DispatchDivingEvent(new OpenSideMenuEvent());
        }

        private void OnVipChatAvailabilityChanged()
        {
            ProcessVipChatMessagesIndication();
        }

        /// <summary>
        /// The button is registered with the navigation stack so that cancelling through the stack
        /// calls the button's Cancel, which opens the menu. Derived classes can override this to
        /// skip registration.
        /// </summary>
        protected virtual void RegisterInStack()
        {
            this.NavigationStack.Register(_openMenuPanelButton);
        }

        protected virtual void UnregisterInStack()
        {
            this.NavigationStack.Unregister(_openMenuPanelButton);
        }

        private void InitializeMenuPanelController()
        {
            MenuPanelController menuPanelController = this.ControllerFactory.CreateEx<MenuPanelController, Parameters>(_parameters)
                .WithContext(this.ViewContext)
                .Build();

            this.AddController(menuPanelController);
        }

        private void ProcessVipChatMessagesIndication()
        {
            if (IsVipChatAvailable)
            {
                VipChatMessagesIndicationController.Parameters parameters = new VipChatMessagesIndicationController.Parameters(_openMenuPanelButton.UnreadMessagesComponent);
                _vipChatMessagesIndicationController = _createControllerCommand.CreateAndAddController<VipChatMessagesIndicationController, VipChatMessagesIndicationController.Parameters>(this, parameters, null, this.ViewContext);
            }
            else if (_vipChatMessagesIndicationController != null)
            {
                this.RemoveController(_vipChatMessagesIndicationController, true);
                _vipChatMessagesIndicationController = null;
            }
        }
    }
}
