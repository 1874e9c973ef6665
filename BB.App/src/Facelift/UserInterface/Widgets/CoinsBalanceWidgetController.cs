/*
 * Keeps the coins balance widget up to date while the controller is started, and opens the store
 * on the Chips tab when the widget is clicked. OnStart fills the widget at once and then
 * subscribes to the click and to the coins producer's Changed event. OnStop removes the same
 * handlers, so start and stop must be paired. Without the stop, the component and producer keep
 * calling into the controller. The balance shown always comes from the configurator, not from
 * event arguments.
 */
using BB.App.Facelift.UserInterface.Widgets.Views;
using BB.Controllers;
using BB.Features.Store.Commands;
using BB.Features.Store.Impression;
using BB.Features.Store.Models;
using BB.Features.User.Inventory;
using BB.Features.User.Inventory.Coins;

namespace BB.App.Facelift.UserInterface.Widgets
{
    internal class CoinsBalanceWidgetController : ControllerBase
    {
        private readonly ICoinsBalanceWidgetComponent _component;
        private readonly ICoinsEventProducer _eventProducer;
        private readonly IOpenStoreCommand _openStoreCommand;
        private readonly ICoinsBalanceWidgetConfigurator _configurator;

        public CoinsBalanceWidgetController(
            ICoinsBalanceWidgetComponent component,
            ICoinsEventProducer eventProducer,
            IOpenStoreCommand openStoreCommand,
            ICoinsBalanceWidgetConfigurator configurator
        )
        {
            _component = component;
            _eventProducer = eventProducer;
            _openStoreCommand = openStoreCommand;
            _configurator = configurator;
        }
        
        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected override void OnStart()
        {
            // Runs before subscribing, so the balance is correct even if Changed never fires.
            _configurator.Configure(_component);
            
            _component.Clicked += OnClicked;
            _eventProducer.Changed += OnChanged;
        }

        protected override void OnStop()
        {
            _component.Clicked -= OnClicked;
            _eventProducer.Changed -= OnChanged;
        }

        protected override void OnDispose()
        {
        }

        /// <summary>
        /// Both long arguments are ignored; the configurator reads the balance from the session
        /// again instead.
        /// </summary>
        private void OnChanged(long arg1, long arg2)
        {
            _configurator.Configure(_component);
        }

        private async void OnClicked()
        {
            var context = StoreOpeningContext.CreateWithoutContext(StoreSourceType.Unknown);
            // The store opens on the Chips tab with a context that has no source
            // (StoreSourceType.Unknown).
            await _openStoreCommand.ExecuteAsync(this, StoreTab.Chips, context);
        }
    }
}
