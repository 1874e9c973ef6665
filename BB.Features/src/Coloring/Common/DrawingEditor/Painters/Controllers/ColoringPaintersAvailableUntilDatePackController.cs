/*
 * Runs a painter pack that can only be used until an expiry date, with a buy-pack view and a
 * countdown. On start it hooks the countdown, sets availability from the stored date, adds the
 * purchase view to the placeholder and reports that the pack was opened. A completed payment
 * carrying this pack's key sets a new expiry and runs the payment handler and the unlock
 * animation. It then refreshes the pack, which enables the painters and restarts the countdown.
 * When the countdown stops, the pack is locked again and a deactivation event bubbles up. The
 * countdown is created in OnInitialize, hooked in OnStart, unhooked and stopped in OnStop, and
 * disposed in OnDispose.
 */
namespace BB.Features.Coloring.Common.DrawingEditor.Painters.Controllers
{
    using XLog;

    using BB.Assets;
    using BB.Features.Coloring.Analytics;
    using BB.Features.Coloring.Common.DrawingEditor.Painters.Components;
    using BB.Features.Coloring.Common.DrawingEditor.Painters.Events;
    using BB.Features.Coloring.Common.Models.Palette;
    using BB.Features.Coloring.Common.Utils;
    using BB.Features.Models.Rewards;
    using BB.Features.FeaturedSystem;
    using BB.Features.FeaturedSystem.Payments;
    using BB.Features.Payments.Models;
    using BB.Features.Utils;

    using System;
    using System.Linq;
    using Core.Utils;
    using BB.Controllers;
    using BB.MonosyneExt;

    internal class ColoringPaintersAvailableUntilDatePackController : ColoringPaintersPackControllerBase
    {
        #region Static data

        private static readonly Logger Log =
            LogManager.Default.GetLogger("ColoringPaintersAvailableUntilDatePackController");

        #endregion

        #region Parameters

        /// <summary>
        /// Holds the same model object as the base PackModel, kept here under its concrete type so
        /// the date, duration, key and feature can be read.
        /// </summary>
        public class Parameters : ColoringPaintersPackControllerBase.ParametersBase
        {
            public readonly ColoringPainterAvailableUntilDatePackModel AvailableUntilDatePackModel;

            public Parameters(
                IColoringPaintersComponent paintersComponent,
                ColoringPainterAvailableUntilDatePackModel availableUntilDatePackModel,
                int columnsCount) : base(paintersComponent, availableUntilDatePackModel, columnsCount) =>
                AvailableUntilDatePackModel = availableUntilDatePackModel;
        }

        #endregion

        #region Private data

        private readonly BB.Features.FeaturedSystem.IFeatureSystemViewFactory _featureSystemViewFactory;
        private readonly IFeaturedSystemPaymentEventHandler _featuredSystemPaymentEventHandler;
        private readonly IColoringAnalytics _coloringAnalytics;
        private readonly IColoringDataContext _coloringDataContext;

        private readonly ColoringPainterAvailableUntilDatePackModel _packModel;

        private IContentView _buyPackView;

        /// <summary>
        /// Taken from the model at construction and replaced after each valid payment. A null value
        /// means the pack counts as locked.
        /// </summary>
        private DateTime? _availableUntilDate;
        private Countdown _availabilityCountdown;

        #endregion

        #region Construction

        public ColoringPaintersAvailableUntilDatePackController(
            Parameters parameters,
            ColoringEventAggregator coloringEventAggregator,
            BB.Features.FeaturedSystem.IFeatureSystemViewFactory featureSystemViewFactory,
            IFeaturedSystemPaymentEventHandler featuredSystemPaymentEventHandler,
            IColoringAnalytics coloringAnalytics,
            IColoringDataContext coloringDataContext)
            : base(parameters, coloringEventAggregator)
        {
            _featureSystemViewFactory = featureSystemViewFactory;
            _featuredSystemPaymentEventHandler = featuredSystemPaymentEventHandler;
            _packModel = parameters.AvailableUntilDatePackModel;
            _coloringAnalytics = coloringAnalytics;
            _coloringDataContext = coloringDataContext;

            _availableUntilDate = _packModel.AvailableUntilDate;
        }

        #endregion

        #region Controller interface methods

        protected override void OnInitialize()
        {
            base.OnInitialize();

            // Built here, not in the constructor, so it exists before OnStart subscribes and until
            // OnDispose disposes it.
            _availabilityCountdown =
                new Countdown(PaintersComponent.CountdownComponent.FramePulse, 1000f, 1000f);
        }

        /// <summary>
        /// UpdatePack runs before the first await, so painters are enabled or locked right away.
        /// After the await the controller may already be stopped, so analytics is only reported
        /// while it is still alive.
        /// </summary>
        protected override async void OnStart()
        {
            base.OnStart();

            _availabilityCountdown.Started += OnCountdownStarted;
            _availabilityCountdown.Updated += OnCountdownUpdated;
            _availabilityCountdown.Stopped += OnCountdownStopped;

            UpdatePack();

            await CreateFeatureButtonAsync();

            if (IsControllerDead)
                return;

            _coloringAnalytics.ReportBuyablePackOpened(_coloringDataContext.ColoringId, _packModel.Id);
        }

        protected override void OnStop()
        {
            _availabilityCountdown.Started -= OnCountdownStarted;
            _availabilityCountdown.Updated -= OnCountdownUpdated;
            _availabilityCountdown.Stopped -= OnCountdownStopped;
            // Handlers are removed before Stop, so anything Stop raises never reaches
            // OnCountdownStopped and its relock and deactivation event.
            _availabilityCountdown.Stop();
            PaintersComponent.CountdownComponent.OnEnded();

            DisposeFeatureButton();
            // Passes false so the IsSelected flags survive. A later EnablePainters then picks the
            // painter still marked selected instead of the first one.
            DisablePainters(false);

            base.OnStop();
        }

        protected override void OnDispose()
        {
            _availabilityCountdown.Dispose();

            base.OnDispose();
        }

        protected override bool HandleEvent(IEvent e)
        {
            switch (e)
            {
                // Only payments that pass CheckIfPaymentValid are consumed here. Any other payment
                // event, and every other event, goes to the base handler.
                case FeaturedSystemPaymentEvent paymentEvent when CheckIfPaymentValid(paymentEvent.Ticket):
                    HandlePaymentEvent(paymentEvent);
                    return true;

                default:
                    return base.HandleEvent(e);
            }
        }

        #endregion


        #region Event handling

        private async void HandlePaymentEvent(FeaturedSystemPaymentEvent paymentEvent)
        {
            // The new expiry counts from the moment of payment, not from the old date. A
            // DurationTime of one day makes it now plus 24 hours, set before the awaits so the
            // final UpdatePack sees it.
            _availableUntilDate = Time.Now.Add(_packModel.DurationTime);

            // The steps are given in order: payment handling, then the unlock animation, then
            // UpdatePack, all under the controller's StopToken.
            await new Flow(StopToken, nameof(HandlePaymentEvent))
                .WithTask(() => _featuredSystemPaymentEventHandler.HandleAsync(this, paymentEvent, StopToken))
                .WithTask(() => PaintersComponent.AnimateUnlockAsync())
                .WithVoid(UpdatePack)
                .Run();
        }

        #endregion

        #region Helper

        private void UpdatePack()
        {
            // Usable only when a date exists and is later than now. A null date or one already
            // past gives the "locked" state and disabled painters.
            var isAvailable = _availableUntilDate.HasValue && _availableUntilDate.Value > Time.Now;
            PaintersComponent.SetPanelAvailability(isAvailable);

            if (isAvailable)
            {
                EnablePainters();
                // The countdown is started toward the expiry on each UpdatePack that finds the
                // pack usable, including the one after a payment.
                _availabilityCountdown.Start(_availableUntilDate.Value);
            }
            else
            {
                DisablePainters();
            }
        }

        private async System.Threading.Tasks.Task CreateFeatureButtonAsync()
        {
            var operationResult = await _featureSystemViewFactory.CreateAsync(
                this, _packModel.Feature, StopToken);

            // On cancellation no view is stored or added, and _buyPackView stays null.
            if (operationResult.IsCancelled)
                return;
            
            _buyPackView = operationResult.Result;

            PaintersComponent.BuyPackPlaceholder.AddWithScaling(_buyPackView, Monosyne.Renderers.StretchMode.AspectUniform);
        }

        private void DisposeFeatureButton()
        {
            PaintersComponent.BuyPackPlaceholder.RemoveChild(_buyPackView);
            _buyPackView = null;
        }

        private void OnCountdownStarted(TimeSpan a) => PaintersComponent.CountdownComponent.OnStarted();

        private void OnCountdownUpdated(TimeSpan timeSpan) =>
            PaintersComponent.CountdownComponent.OnUpdated(timeSpan);

        /// <summary>
        /// Reached when the countdown ends. UpdatePack then finds the date no longer ahead of now,
        /// locks the panel and deselects the painters, and the deactivation event tells parent
        /// controllers the pack is gone.
        /// </summary>
        private void OnCountdownStopped(TimeSpan a)
        {
            PaintersComponent.CountdownComponent.OnEnded();
            UpdatePack();
            DispatchBubblingEvent(ColoringPackDeactivatedEvent.Default);
        }

        /// <summary>
        /// Accepts only a Completed ticket whose first ColoringPack reward has this model's
        /// PackKey. A wrong key or a missing pack reward is logged as an error and rejected, and
        /// any other status is rejected without logging.
        /// </summary>
        private bool CheckIfPaymentValid(PaymentTicket paymentTicket)
        {
            switch (paymentTicket.Status)
            {
                case PaymentStatus.Completed:
                    var coloringPackReward = paymentTicket.Rewards.FirstOrDefault(r => r.Type == RewardType.ColoringPack);
                    if (coloringPackReward != null)
                    {
                        var expectedPackKey = _packModel.PackKey;
                        var actualPackKey = coloringPackReward.Options.Coloring.PackKey;
                        if (expectedPackKey == actualPackKey)
                            return true;

                        Log.Error($"Payment not handled. Wrong pack key provided. (expected={expectedPackKey},actual={actualPackKey})");
                    }
                    else
                    {
                        // Lists each reward as {id:…,type:…} joined by commas, so the log shows
                        // what the ticket held instead of a pack.
                        var rewardsDescription = string.Join(",", paymentTicket.Rewards.Select(r => $"{{id:{r.Id},type:{r.Type}}}"));
                        Log.Error($"Payment not handled. Coloring pack not found. (rewards={rewardsDescription})");
                    }
                    return false;

                default:
                    return false;
            }
        }
        #endregion
    }
}
