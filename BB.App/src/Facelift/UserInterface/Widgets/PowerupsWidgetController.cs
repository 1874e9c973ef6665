/*
 * Drives a widget through the coins balance component, coins event producer and coins
 * configurator, so it shows and refreshes the coin balance. OnStart fills the widget at once and
 * then subscribes to clicks and to coin changes. OnStop removes the same handlers, so start and
 * stop must be paired. A click opens the store on the Chips tab with a context that has no source.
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
    internal class PowerupsWidgetController : ControllerBase
    {
        private readonly ICoinsBalanceWidgetComponent _component;
        private readonly ICoinsEventProducer _eventProducer;
        private readonly IOpenStoreCommand _openStoreCommand;
        private readonly ICoinsBalanceWidgetConfigurator _configurator;

        public PowerupsWidgetController(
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
            // Fills the widget before the first coin change can arrive.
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
        /// The two long arguments are ignored; the balance is read again through the configurator.
        /// </summary>
        private void OnChanged(long arg1, long arg2)
        {
            _configurator.Configure(_component);
        }

        private async void OnClicked()
        {
            var context = StoreOpeningContext.CreateWithoutContext(StoreSourceType.Unknown);
            await _openStoreCommand.ExecuteAsync(this, StoreTab.Chips, context);
        }
    }
}
