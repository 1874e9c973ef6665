/*
 * Shows the piggy bank widget on the canvas, keeps it in step with piggy data, and dispatches an
 * open-piggy event when the widget is clicked while the piggy is collecting or completed. OnStart
 * builds a first view and then runs an update, and every DataUpdated event runs the same update
 * path; a semaphore makes these updates run one at a time. The first update whose status is not
 * None, and any update flagged ReInitialize, swap in a freshly created view and rebuild the
 * tooltip controller against it.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.Models.Piggy;
using BB.Features.Piggy.Common.Communication.Dto;
using BB.Features.Piggy.Common.Data;
using BB.Features.Piggy.Common.Events;
using BB.Features.Piggy.Common.Views.TopPanel;
using BB.Features.TopPanel.Widgets.Piggy.Views;
using BB.Utils;
using Core;
using Monosyne;

namespace BB.App.Facelift.UserInterface.Widgets.Piggy
{
    public class FaceliftPiggyWidgetController : ControllerBase
    {
        private readonly IPiggyService _piggyService;
        private readonly IFaceliftPiggyViewsFactory _piggyViewsFactory;
        private readonly PiggyEventsAggregator _eventsAggregator;
        private readonly ICreateControllerCommand _createControllerCommand;
        /// <summary>
        /// The count of 1 serializes the updates, because each one can await view and tooltip
        /// creation while it swaps _view and _tooltipController.
        /// </summary>
        private readonly SemaphoreSlim _updateTooltipSemaphore;
        private readonly bool _piggyHoverSoundIsEnabled;

        private IPiggyPromoWidgetView _view;
        private bool _isUpdatedFirstTime;
        private ControllerBase _tooltipController;

        public FaceliftPiggyWidgetController(bool piggyHoverSoundIsEnabled,
            IPiggyService piggyService,
            IFaceliftPiggyViewsFactory piggyViewsFactory,
            PiggyEventsAggregator eventsAggregator,
            ICreateControllerCommand createControllerCommand)
        {
            _piggyHoverSoundIsEnabled = piggyHoverSoundIsEnabled;
            _piggyService = piggyService;
            _piggyViewsFactory = piggyViewsFactory;
            _eventsAggregator = eventsAggregator;
            _createControllerCommand = createControllerCommand;
            _updateTooltipSemaphore = new SemaphoreSlim(1);
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected override async void OnStart()
        {
            var viewResult = await _piggyViewsFactory.CreateWidgetViewAsync(StopToken);
            if (viewResult.IsCancelled || IsControllerDead)
            {
                // On cancellation or stop, a view that was created anyway is disposed rather than
                // attached, and _view stays null.
                viewResult.DisposeIfCompleted();
                return;
            }

            _view = viewResult.Result;
            Canvas.AddChild(_view);
            _view.Clicked += OnClicked;

            // Data updates that arrive during the initial update wait on the semaphore, so they
            // apply after it.
            _eventsAggregator.DataUpdated.Subscribe(OnDataUpdated);
            // ReInitialize is false here, but the first-time flag still forces a view swap on this
            // call unless the status is None.
            await UpdateInternalAsync(new PiggyDataUpdateArgs(_piggyService.Info, false));
        }

        protected override void OnStop()
        {
            _eventsAggregator.DataUpdated.Unsubscribe(OnDataUpdated);
            // _view is null when OnStart returned before creating a view, or before its creation
            // finished.
            if (_view != null)
            {
                _view.Clicked -= OnClicked;
                Canvas.RemoveChild(_view);
            }
        }

        protected override void OnDispose()
        {
            _updateTooltipSemaphore.Dispose();
        }

        private void OnClicked()
        {
            var data = _piggyService.Info;
            // Clicks on a None or Inactive piggy do nothing, and a status value outside the enum
            // throws.
            switch (data.Status)
            {
                case PiggyStatus.None:
                case PiggyStatus.Inactive:
                    break;
                case PiggyStatus.Completed:
                case PiggyStatus.Collecting:
                    DispatchBubblingEvent(OpenPiggyEvent.Instance);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private async Task InitializeTooltipAsync()
        {
            var instance = await _createControllerCommand.CreateControllerAsync<FaceliftPiggyWidgetTooltipController, IPiggyWidgetView>(_view,
                viewContext: ViewContext, 
                canvas: _view.TooltipContainer, 
                cancellationToken: StopToken);
            // The tooltip controller is attached and remembered only when creation completed, so a
            // cancelled creation leaves _tooltipController null.
            if (instance.IsCompleted)
            {
                AddController(instance.Result);
                _tooltipController = instance.Result;
            }
        }

        private void InitializeView(IPiggyPromoWidgetView view)
        {
            if (!_piggyHoverSoundIsEnabled)
            {
                view.MuteHoverSound();
            }

            SetWidgetData(_piggyService.Info);
        }

        /// <summary>
        /// Because this handler is async void, an exception that escapes the update is not returned
        /// to the aggregator that raised the event.
        /// </summary>
        private async void OnDataUpdated(PiggyDataUpdateArgs args)
        {
            await UpdateInternalAsync(args);
        }

        private async Task UpdateInternalAsync(PiggyDataUpdateArgs args)
        {
            try
            {
                // Waiting with StopToken throws OperationCanceledException once the controller
                // stops, and the catch swallows it only when the controller is dead.
                await _updateTooltipSemaphore.WaitAsync(StopToken);
                await UpdateWidgetAsync(args);
            }
            catch (OperationCanceledException) when (IsControllerDead)
            {
            }
            finally
            {
                // Release is skipped once disposal has begun, because OnDispose disposes the
                // semaphore.
                if (!DisposeToken.IsCancellationRequested)
                {
                    _updateTooltipSemaphore.Release();
                }
            }
        }

        private async Task UpdateWidgetAsync(PiggyDataUpdateArgs args)
        {
            // Data goes onto the current view first, even for status None, where the widget button
            // ends up disabled.
            SetWidgetData(args.Info);
            if (args.Info.Status == PiggyStatus.None)
            {
                return;
            }

            if (args.ReInitialize || !_isUpdatedFirstTime)
            {
                // The flag is set before the await, so a cancelled creation is not retried by
                // later updates unless they are flagged ReInitialize.
                _isUpdatedFirstTime = true;
                var viewResult = await _piggyViewsFactory.CreateWidgetViewAsync(StopToken);
                if (viewResult.IsCancelled || IsControllerDead)
                {
                    viewResult.DisposeIfCompleted();
                    return;
                }

                // The old view is unsubscribed and detached before it is replaced, so clicks on it
                // no longer reach OnClicked.
                _view.Clicked -= OnClicked;
                Canvas.RemoveChild(_view);
                _view = viewResult.Result;

                // The mute setting and current service data are applied before the view is added
                // to the canvas.
                InitializeView(_view);
                Canvas.AddChild(_view);
                _view.Clicked += OnClicked;

                // updating tooltip
                if (_tooltipController != null)
                {
                    // The old tooltip controller is bound to the previous view's TooltipContainer,
                    // so it is removed and a new one is created for the new view.
                    RemoveController(_tooltipController, true);
                    _tooltipController = null;
                }

                await InitializeTooltipAsync();
            }
        }

        private void SetWidgetData(PiggyInfoModel info)
        {
            // Only the first promotion's flag counts, and First throws when the promo is active
            // but Promotions is empty. The ribbon is only ever shown here, never hidden.
            if (info.IsPromoActive && info.Promotions.First().ShowSaleRibbonOnWidget)
            {
                _view.ShowSaleRibbon();
            }
            
            _view.SetData(info);
            _view.Button.Disabled = info.Status == PiggyStatus.None;
        }
    }
}
