/*
 * Drives the power-ups balance widget. It fills the component through the configurator on start
 * and reconfigures it whenever the power-ups event producer reports a change. A click opens the
 * store on the power-ups tab. Handlers are paired between OnStart and OnStop.
 */
using BB.App.Facelift.UserInterface.Widgets.Views;
using BB.Controllers;
using BB.Features.PowerUps.Models;
using BB.Features.Store.Commands;
using BB.Features.Store.Models;
using BB.Features.User.Inventory.PowerUps;
using BB.Features.Store.Impression;

namespace BB.App.Facelift.UserInterface.Widgets
{
    internal class PowerUpsBalanceWidgetController : ControllerBase
    {
        private readonly IPowerUpsBalanceWidgetComponent _component;
        private readonly IPowerUpsEventProducer _eventProducer;
        private readonly IOpenStoreCommand _openStoreCommand;
        private readonly IPowerUpsBalanceWidgetConfigurator _configurator;

        public PowerUpsBalanceWidgetController(
            IPowerUpsBalanceWidgetComponent component,
            IPowerUpsEventProducer eventProducer,
            IOpenStoreCommand openStoreCommand,
            IPowerUpsBalanceWidgetConfigurator configurator)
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
            // Configuring before subscribing shows the current balance at once, without waiting
            // for the first change event.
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
        /// The power-up type and both values are ignored. The configurator re-reads the total, so a
        /// change to any single type refreshes the whole balance.
        /// </summary>
        private void OnChanged(PowerUpType a, long __, long ___)
        {
            _configurator.Configure(_component);
        }

        private async void OnClicked()
        {
            // Opens the store on the power-ups tab, with the default source type and no extra
            // opening context.
            await _openStoreCommand.ExecuteAsync(this, StoreTab.PowerUps, StoreOpeningContext.CreateWithoutContext(StoreSourceType.Default));
        }
    }
}
