/*
 * Drives the credits balance widget. On start it fills the component through the configurator,
 * reconfigures it whenever the credits event producer reports a change, and opens the store when
 * the widget is clicked. It also creates a child decorations controller that draws into the
 * component's decorations container. Handlers subscribed in OnStart are removed in OnStop.
 */
using System.Threading.Tasks;
using BB.App.Facelift.UserInterface.Widgets.Decorations;
using BB.App.Facelift.UserInterface.Widgets.Views;
using BB.Commands;
using BB.Controllers;
using BB.Features.TopPanel.Widgets.Decorations.Common;
using BB.Features.Store.Impression;
using BB.Features.Store.Commands;
using BB.Features.Store.Models;
using BB.Features.User.Inventory.Credits;
using Ioc;
using Monosyne;

namespace BB.App.Facelift.UserInterface.Widgets
{
    internal class CreditsBalanceWidgetController : ControllerBase
    {
        private readonly ICreditsBalanceWidgetComponent _component;
        private readonly ICreditsEventProducer _eventProducer;
        private readonly IOpenStoreCommand _openStoreCommand;
        private readonly ICreditsBalanceWidgetConfigurator _configurator;
        private readonly ICreateControllerCommand _createControllerCommand;

        public CreditsBalanceWidgetController(
            ICreditsBalanceWidgetComponent component,
            ICreditsEventProducer eventProducer,
            IOpenStoreCommand openStoreCommand,
            ICreditsBalanceWidgetConfigurator configurator,
            ICreateControllerCommand createControllerCommand)
        {
            _component = component;
            _eventProducer = eventProducer;
            _openStoreCommand = openStoreCommand;
            _configurator = configurator;
            _createControllerCommand = createControllerCommand;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected override async void OnStart()
        {
            // Configuring before subscribing means the widget shows the current state at once,
            // without waiting for a change event.
            _configurator.Configure(_component);
            _component.Clicked += OnClicked;
            _eventProducer.Changed += OnChanged;

            // OnStart is async void, so it returns to the caller at this await. The widget is
            // already configured and subscribed before the decorations controller exists.
            await CreateAndAddDecorationsControllerAsync();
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
        /// Both reported values are ignored. The configurator reads the state it needs itself, so
        /// every change rebuilds the whole widget.
        /// </summary>
        private void OnChanged(long a, long __)
        {
            _configurator.Configure(_component);
        }

        private async void OnClicked()
        {
            // Opens the store on the coins tab, with the default source type and no extra opening
            // context.
            await _openStoreCommand.ExecuteAsync(this, StoreTab.Coins, StoreOpeningContext.CreateWithoutContext(StoreSourceType.Default));
        }

        private Task CreateAndAddDecorationsControllerAsync()
        {
            // The decorations child is parented to this controller and identified by the
            // credits-balance value. It shares this controller's view context and renders inside
            // the component's decorations container.
            return _createControllerCommand.CreateAndAddControllerAsync<WidgetDecorationsController, WidgetsSupportingDecorations, Unit>(
                parent: this,
                component: WidgetsSupportingDecorations.CreditsBalance,
                viewContext: ViewContext,
                contentContainer: _component.DecorationsContainer
            );
        }
    }
}
