/*
 * Keeps the boosts balance widget up to date while the controller is started, and opens the store
 * on the Boosts tab when the widget is clicked. OnStart fills the widget at once and then
 * subscribes to the click and to boost activation and expiry. OnStop removes exactly those
 * handlers, so every start must be paired with a stop. Without the stop, the component and manager
 * keep calling into the controller.
 */
using BB.App.Facelift.UserInterface.Widgets.Views;
using BB.Controllers;
using BB.Features.Boosts;
using BB.Features.Boosts.Models;
using BB.Features.Store.Commands;
using BB.Features.Store.Impression;
using BB.Features.Store.Models;

namespace BB.App.Facelift.UserInterface.Widgets
{
    internal class BoostsBalanceWidgetController : ControllerBase
    {
        private readonly IBoostsBalanceWidgetComponent _component;
        private readonly IBoostsManager _manager;
        private readonly IOpenStoreCommand _openStoreCommand;
        private readonly IBoostsBalanceWidgetConfigurator _configurator;

        public BoostsBalanceWidgetController(
            IBoostsBalanceWidgetComponent component,
            IBoostsManager manager,
            IOpenStoreCommand openStoreCommand,
            IBoostsBalanceWidgetConfigurator configurator
        )
        {
            _component = component;
            _manager = manager;
            _openStoreCommand = openStoreCommand;
            _configurator = configurator;
        }
        
        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected override void OnStart()
        {
            // Configure runs before subscribing, so the widget shows the current state even if no
            // boost event arrives.
            _configurator.Configure(_component);
            
            _component.Clicked += OnClicked;
            _manager.BoostActivated += OnChanged;
            _manager.BoostExpired += OnChanged;
        }

        protected override void OnStop()
        {
            _component.Clicked -= OnClicked;
            _manager.BoostActivated -= OnChanged;
            _manager.BoostExpired -= OnChanged;
        }

        protected override void OnDispose()
        {
        }

        /// <summary>
        /// Opens the store with a context that has no source (StoreSourceType.Unknown), with this
        /// controller passed as the caller.
        /// </summary>
        private async void OnClicked()
        {
            var context = StoreOpeningContext.CreateWithoutContext(StoreSourceType.Unknown);
            await _openStoreCommand.ExecuteAsync(this, StoreTab.Boosts, context);
        }

        /// <summary>
        /// The boost passed in is ignored; any activation or expiry makes the configurator read all
        /// active boosts again from the manager.
        /// </summary>
        private void OnChanged(BoostModel _)
        {
            _configurator.Configure(_component);
        }
    }
}
