/*
 * Drives the piggy widget in the top panel from piggy data updates. On start it subscribes to the
 * events aggregator and runs one update with the service's current info. Each update writes the
 * data into the view and bubbles an event choosing the piggy or regular panel layout. On the first
 * non-disabled update, or when an update asks for reinitialization, it swaps in a freshly created
 * view and rebuilds the tooltip controller against it. A one-slot semaphore runs updates one at a
 * time, because each update may await view and tooltip creation.
 */
namespace BB.Features.TopPanel.Widgets.Piggy
{
    using System;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using BB.Assets;
    using BB.Commands;
    using BB.Controllers;
    using BB.Features.Models.Piggy;
    using BB.Features.Piggy.Common.Communication.Dto;
    using BB.Features.Piggy.Common.Controllers;
    using BB.Features.Piggy.Common.Data;
    using BB.Features.Piggy.Common.Events;
    using BB.Features.Piggy.Common.Views;
    using BB.Features.Piggy.Common.Views.TopPanel;
    using BB.Features.TopPanel.Widgets.Common;
    using BB.Features.TopPanel.Widgets.Piggy.Views;
    using Core;
    using Core.Utils;

    public class PiggyWidgetController : WidgetController<IPiggyWidgetView>
    {
        public class Parameters
        {
            public readonly bool PiggyHoverSoundIsEnabled;

            public Parameters(bool piggyHoverSoundIsEnabled)
            {
                PiggyHoverSoundIsEnabled = piggyHoverSoundIsEnabled;
            }
        }

        private readonly IPiggyService _piggyService;
        private readonly IPiggyViewsFactory _piggyViewsFactory;
        private readonly PiggyEventsAggregator _eventsAggregator;
        private readonly ICreateControllerCommand _createControllerCommand;
        /// <summary>
        /// One slot, so a second data event waits until the running update, including its view
        /// swap, has finished.
        /// </summary>
        private readonly SemaphoreSlim _updateTooltipSemaphore;
        private readonly bool _piggyHoverSoundIsEnabled;

        /// <summary>
        /// Remembers the collapse state so a view created later can be hidden before it is shown.
        /// </summary>
        private bool _isHidden;
        /// <summary>
        /// Stays false until the first update that gets past the disabled check, so that update
        /// always builds a new view.
        /// </summary>
        private bool _isUpdatedFirstTime;
        /// <summary>
        /// Kept so the tooltip bound to the old view can be removed when the view is replaced.
        /// </summary>
        private ControllerBase _tooltipController;

        public PiggyWidgetController(Parameters parameters,
                                     IUiFactory uiFactory,
                                     IPiggyService piggyService,
                                     IPiggyViewsFactory piggyViewsFactory,
                                     PiggyEventsAggregator eventsAggregator,
                                     ICreateControllerCommand createControllerCommand,
                                     IPiggyWidgetViewPathResolver pathResolver)
            : base(uiFactory, pathResolver)
        {
            _piggyService = piggyService;
            _piggyViewsFactory = piggyViewsFactory;
            _eventsAggregator = eventsAggregator;
            _createControllerCommand = createControllerCommand;
            _updateTooltipSemaphore = new SemaphoreSlim(1);
            _piggyHoverSoundIsEnabled = parameters.PiggyHoverSoundIsEnabled;
        }

        protected override async void OnStart()
        {
            base.OnStart();
            _eventsAggregator.DataUpdated.Subscribe(OnDataUpdated);
            // Subscribing before this first update means later data events queue behind it on the
            // semaphore; this update passes false for reinitialization, yet it still rebuilds
            // because of the first-time flag.
            await UpdateInternalAsync(new PiggyDataUpdateArgs(_piggyService.Info, false));
        }

        protected override void OnStop()
        {
            _eventsAggregator.DataUpdated.Unsubscribe(OnDataUpdated);
            base.OnStop();
        }

        protected override void OnDispose()
        {
            _updateTooltipSemaphore.Dispose();
            base.OnDispose();
        }

        protected override bool HandleEvent(IEvent e)
        {
            switch (e)
            {
                // Only the flag changes here; the current view is not touched, and the flag is
                // applied to views created later.
                case Common.Event.CollapseWidgetEvent _: _isHidden = true; break;
                case Common.Event.ExpandWidgetEvent _: _isHidden = false; break;
            }

            return base.HandleEvent(e);
        }

        private async void OnDataUpdated(PiggyDataUpdateArgs args)
        {
            await UpdateInternalAsync(args);
        }

        private async Task UpdateInternalAsync(PiggyDataUpdateArgs args)
        {
            var acquired = false;
            try
            {
                // Waiting on StopToken lets a stopped controller abandon a queued update; the
                // cancellation is swallowed only when the controller is no longer alive.
                await _updateTooltipSemaphore.WaitAsync(StopToken);
                acquired = true;
                await UpdateWidgetAsync(args);
            }
            catch (OperationCanceledException) when (!IsControllerAlive) { }
            finally
            {
                // Releases only if this call took the slot, and skips it once disposal has begun,
                // since OnDispose disposes the semaphore and releasing a disposed SemaphoreSlim
                // throws.
                if (acquired && DisposeToken.IsCancellationRequested == false)
                {
                    _updateTooltipSemaphore.Release();
                }
            }
        }

        protected override void InitializeView(IPiggyWidgetView view)
        {
            // Hover sound is muted per view, so every new view created by an update goes through
            // this again.
            if (!_piggyHoverSoundIsEnabled)
            {
                view.MuteHoverSound();
            }

            SetWidgetData(_piggyService.Info);
        }

        protected async Task InitializeTooltipAsync()
        {
            // Binds the tooltip to the current View and places it in that view's tooltip
            // container, so it has to be recreated after each view swap.
            var instance = await _createControllerCommand.CreateControllerAsync<PiggyWidgetTooltipController, IPiggyWidgetView>(
                View,
                null,
                ViewContext,
                View.TooltipContainer,
                null,
                StopToken);
            // The tooltip is registered and stored only when the result reports completion;
            // otherwise the widget stays without a tooltip.
            if (instance.IsCompleted)
            {
                AddController(instance.Result);
                _tooltipController = instance.Result;
            }
        }

        private async Task UpdateWidgetAsync(PiggyDataUpdateArgs args)
        {
            SetWidgetData(args.Info);

            // Disabled switches the panel to its regular layout and returns before any rebuild, so
            // a disabled piggy never replaces the view or sets the first-time flag.
            switch (args.Info.Status)
            {
                case PiggyStatus.Disabled:
                    DispatchBubblingEvent(ActivateRegularTopPanelLayoutEvent.Instance);
                    return;
                default:
                    DispatchBubblingEvent(ActivatePiggyTopPanelLayoutEvent.Instance);
                    break;
            }

            // Example: the first active update with reinitialization false still rebuilds because
            // the flag is false; later updates rebuild only when reinitialization is requested.
            if (args.ReInitialize || _isUpdatedFirstTime == false)
            {
                _isUpdatedFirstTime = true;
                var instance = await _piggyViewsFactory.CreateWidgetAsync(StopToken);

                //pig widget was destroyed in process
                if (instance.IsCancelled)
                {
                    return;
                }
                // Unhooking the click handler before removal keeps the old view from dispatching
                // clicks after it leaves the canvas.
                View.Clicked -= OnClicked;
                Canvas.RemoveChild(View);
                View = instance.Result;
                InitializeView(View);
                // The stored collapse state is applied before the view is added, so a collapsed
                // panel never shows the new view.
                if (_isHidden)
                {
                    View.SetHidden();
                }
                Canvas.AddChild(View);
                View.Clicked += OnClicked;
                // The old tooltip was created against the replaced view, so it is removed before a
                // new one is created for the current view.
                if (_tooltipController != null)
                {
                    RemoveController(_tooltipController, true);
                    _tooltipController = null;
                }
                await InitializeTooltipAsync();
            }
        }

        private void SetWidgetData(PiggyInfoModel info)
        {
            // When a promo is active this reads the first promotion, so at least one promotion
            // must exist; the ribbon is shown only if the view supports promos.
            if (info.IsPromoActive && info.Promotions.First().ShowSaleRibbonOnWidget && View is IPiggyPromoWidgetView promoWidgetView)
            {
                promoWidgetView.ShowSaleRibbon();
            }
            View.SetData(info);
            // The button is disabled exactly when the status is Disabled; Locked keeps it enabled,
            // and OnClicked then ignores the click.
            View.Button.Disabled = info.Status == PiggyStatus.Disabled;
        }

        /// <summary>
        /// Clicks do nothing while disabled or locked; a status not listed here throws.
        /// </summary>
        protected override void OnClicked()
        {
            switch (_piggyService.Info.Status)
            {
                case PiggyStatus.Disabled:
                case PiggyStatus.Locked:
                    break;
                case PiggyStatus.Regular:
                case PiggyStatus.Promo:
                    DispatchBubblingEvent(OpenPiggyEvent.Instance);
                    break;
                default: throw new ArgumentOutOfRangeException();
            }
        }
    }
}
