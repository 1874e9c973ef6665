/*
 * Shows the piggy break popup behind a spinner overlay and completes with Unit.Nothing once the
 * awaited show call returns. When the popup reports the piggy broken, it displays the total of the
 * credit rewards picked out at construction. On collect it plays the popup's credit animation and
 * then flies five credit views into the credits widget while claiming those rewards. It then
 * refreshes piggy data behind a second overlay, passes the payment event to the featured-system
 * handler and closes the popup. Most awaits in that sequence are followed by an aliveness check,
 * so a stopped controller ends the sequence there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Assets;
using BB.Commands;
using BB.Controllers;
using BB.Features.FeaturedSystem.Payments;
using BB.Features.Models.Rewards;
using BB.Features.Piggy.Common.Communication;
using BB.Features.Piggy.Common.Data;
using BB.Features.Piggy.Common.Views;
using BB.Features.Piggy.Common.Views.MainPopup;
using BB.Features.Piggy.Common.Views.TopPanel;
using BB.Features.Rewards;
using BB.Features.TopPanel.Widgets.Common;
using BB.Features.TopPanel.Widgets.Common.Views;
using BB.Features.TopPanel.Widgets.Credits.Views;
using BB.Features.VisitAnimator;
using BB.MonosyneExt.Utils;
using BB.UI.ShowingBehavior;
using BB.UI.ShowingBehavior.Settings;
using BB.UnitOfWork;
using BB.Utils;
using Core;
using Core.UI;
using Core.Utils;
using JetBrains.Annotations;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Renderers;
using Monosyne.Scene.V3;

namespace BB.Features.Piggy.Common.Controllers
{
    internal class PiggyBreakPopupController : ControllerWithResultBase<Unit>
    {
        /// <summary>
        /// Number of flying credit views built per collect; view i waits CreditFlightDelay * i
        /// before flying, so with 5 views and 75 the last starts after 300 in GameTimer.Wait units.
        /// </summary>
        private const int CreditObjectsCount = 5;
        private const int CreditFlightDelay = 75;
        private const float DefaultMinScale = 0.75f;
        private const float DefaultMaxAspectRatio = 1.7786666f;

        private readonly PiggyBreakPopupParams _parameters;
        private readonly IPiggyService _piggyService;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IRewardsManager _rewardsManager;
        private readonly IPiggyViewsFactory _viewsFactory;
        private readonly IShowPopupCommand _showPopupCommand;
        private readonly IGetPiggyDataCommand _getPiggyDataCommand;
        private readonly IFeaturedSystemPaymentEventHandler _featuredSystemPaymentEventHandler;
        private readonly IVisitAnimator<ICreditsWidgetView> _creditsVisitAnimator;

        /// <summary>
        /// Filtered once; both the amount shown on break and the rewards claimed on collect come
        /// from this array.
        /// </summary>
        private readonly RewardModel[] _creditRewards;
        /// <summary>
        /// Stays null until OnStart has created the popup, and also if creation is cancelled, which
        /// is why OnStop checks for null.
        /// </summary>
        private IPiggyBreakPopup _popup;

        public PiggyBreakPopupController(
            [NotNull] PiggyBreakPopupParams parameters,
            [NotNull] IPiggyService piggyService,
            [NotNull] IOverlayFactory overlayFactory,
            [NotNull] IRewardsManager rewardsManager,
            [NotNull] IPiggyViewsFactory viewsFactory,
            [NotNull] IShowPopupCommand showPopupCommand,
            [NotNull] IGetPiggyDataCommand getPiggyDataCommand,
            [NotNull] IFeaturedSystemPaymentEventHandler featuredSystemPaymentEventHandler,
            [NotNull] IVisitAnimator<ICreditsWidgetView> creditsVisitAnimator)
        {
            _parameters = parameters;
            _piggyService = piggyService;
            _overlayFactory = overlayFactory;
            _rewardsManager = rewardsManager;
            _viewsFactory = viewsFactory;
            _showPopupCommand = showPopupCommand;
            _getPiggyDataCommand = getPiggyDataCommand;
            _featuredSystemPaymentEventHandler = featuredSystemPaymentEventHandler;
            _creditsVisitAnimator = creditsVisitAnimator;

            // Only Credits-type rewards are kept, so other reward types in AllRewards are neither
            // shown nor claimed by this controller.
            _creditRewards = parameters.AllRewards.Where(r => r.Type == RewardType.Credits).ToArray();
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize()
        {
        }

        protected override async void OnStart()
        {
            // The overlay is disposed at the end of the using block, so the spinner covers view
            // creation and data binding but not the showing of the popup.
            using (_overlayFactory.Show(ViewContext, OverlaySettings.SpinnerWithFadeOverlay))
            {
                var result = await _viewsFactory.CreateBreakPopupAsync(StopToken);
                // On cancellation the method returns without calling Complete and without showing
                // anything, leaving _popup null.
                if (result.IsCancelled)
                {
                    return;
                }

                _popup = result.Result;
                _popup.CollectClicked += PopupOnCollectClicked;
                _popup.PiggyBroken += PopupOnPiggyBroken;

                _popup.SetData(_piggyService.Info);
            }

            // The popup is shown with scalable settings built from DefaultMinScale,
            // DefaultMaxAspectRatio and two literal values.
            var showingBehavior = ShowingBehaviors.DefaultNoTapOutside;
            showingBehavior.ScalableSettings = new ScalableSettings(
                DefaultMinScale,
                1f,
                1.3333334f,
                DefaultMaxAspectRatio);

            await _showPopupCommand.ShowPopupAsync(_popup, ViewContext, StopToken, showingBehavior);

            // Reached only after the task from ShowPopupAsync finishes.
            Complete(Unit.Nothing);
        }

        private void PopupOnPiggyBroken()
        {
            // E.g. credit rewards of 100 and 250 display 350; with no credit rewards the popup is
            // told 0.
            var amount = _creditRewards.Sum(r => r.Amount);

            _popup.ShowCredits(amount);
        }

        private async void PopupOnCollectClicked()
        {
            // Unsubscribes before the first await, so further clicks during the long async
            // sequence can't start it a second time.
            _popup.CollectClicked -= PopupOnCollectClicked;

            await _popup.AnimateCreditAsync();
            if (!IsControllerAlive)
            {
                return;
            }

            // When the credit total is 0 or less, both the flight animation and the claim are
            // skipped.
            if (_creditRewards.Sum(r => r.Amount) > 0)
            {
                // The visit animator is given PlayCreditsFlightAnimationAsync to run against the
                // credits widget. Rewards are claimed while the registration is held, and its
                // result is awaited before the registration is disposed.
                using (await _creditsVisitAnimator.RegisterAnimationAsync(PlayCreditsFlightAnimationAsync))
                {
                    _rewardsManager.ClaimRewards(_creditRewards);

                    await _creditsVisitAnimator.Result;
                }
            }

            if (!IsControllerAlive)
            {
                return;
            }

            // The child context is disposed together with the overlay, so the spinner is tied to
            // the data refresh alone.
            using (var childContext = ViewContext.CreateChild())
            using (_overlayFactory.Show(childContext, OverlaySettings.SpinnerWithFadeOverlay))
            {
                await _getPiggyDataCommand.ExecuteAsync(childContext, StopToken);
            }

            if (!IsControllerAlive)
            {
                return;
            }

            await _featuredSystemPaymentEventHandler.HandleAsync(this, _parameters.PaymentEvent, StopToken);

            // Closes the popup only after the payment event has been handled.
            _popup.DoClose(Unit.Nothing);
        }

        protected override void OnStop()
        {
            if (_popup != null)
            {
                // Also unsubscribes here, because collect may never have been clicked; removing a
                // handler that is already removed does nothing.
                _popup.CollectClicked -= PopupOnCollectClicked;
                _popup.PiggyBroken -= PopupOnPiggyBroken;
                _popup.Dispose();
            }
        }
        
        protected override void OnDispose()
        {
        }

        [ItemCanBeNull]
        private async Task PlayCreditsFlightAnimationAsync(ICreditsWidgetView view)
        {
            // Repeat reuses one factory lambda five times, but each call creates a new flying
            // view.
            var flyingViewsOutcome = await TransactionsFacade.CreateAllOrDisposeAsync(StopToken,
                Enumerable.Repeat<Func<Task<OperationResult<IPiggyFlyingRewardView>>>>(
                    () => _viewsFactory.CreateFlyingCreditsAsync(StopToken),
                    CreditObjectsCount)
                    .ToArray());

            // If any creation did not complete, no flight plays and the widget animation is
            // skipped.
            if (!flyingViewsOutcome.IsCompleted)
            {
                return;
            }

            // Ties each flying view to the popup through AddOwnership.
            flyingViewsOutcome.Result.ForEach(v => _popup.AddOwnership(v));


            // The Select index gives each view its launch delay. The sequence is lazy, so no
            // flight starts until PlayTopPanelWidgetAnimationAsync calls each function with the
            // widget's content as target.
            var flyActions = flyingViewsOutcome.Result.Select<IPiggyFlyingRewardView, Func<AbstractNode, Task>>(
                (v, i) => n => AnimateFlightAsync(i, v, n, ViewContext.View));

            await PlayTopPanelWidgetAnimationAsync(view, flyActions);
        }

        private async Task AnimateFlightAsync(
            int index,
            IPiggyFlyingRewardView rewardView,
            AbstractNode target,
            ContainerNode canvas)
        {
            // The view is drawn on the controller's root view at the highest draw order so it
            // appears above the popup.
            canvas.AddChild(rewardView);
            rewardView.Content.DrawOrder = int.MaxValue;

            try
            {
                // Uniform with DownOnly shrinks the view to fit the target but never enlarges it,
                // e.g. target 40x40 and view 80x60 give min(0.5, 0.667) = 0.5.
                var scale = Stretch.CalculateScale(
                    StretchMode.Uniform,
                    StretchDirection.DownOnly,
                    target.BoundingRect.Size(),
                    rewardView.Content.BoundingRect.Size());

                await GameTimer.Wait(CreditFlightDelay * index, Canvas.GetFramePulse(), StopToken);

                // Plays the view's own animation, moves it from the popup's FlightSource to the
                // target, and scales it, all in parallel over FlightDuration.
                await new Monosyne.Actions.Parallel(
                    new FuncIntervalAction(rewardView.Play, true),
                    ActionHelpers.GetMoveAction(rewardView.Content, target, rewardView.FlightDuration,
                        _popup.FlightSource),
                    ActionHelpers.GetScaleAction(rewardView.Content, scale, rewardView.FlightDuration))
                    .StartActionAsync(Canvas.GetFramePulse(), StopToken);
            }
            catch (OperationCanceledException) when (!IsControllerAlive)
            {
            }
            finally
            {
                // Runs on success, cancellation or error; cancellation is swallowed only when the
                // controller is no longer alive, otherwise it propagates after removal.
                canvas.RemoveChild(rewardView);
            }
        }

        private async Task PlayTopPanelWidgetAnimationAsync(IAmountView widget,
            [ItemNotNull] IEnumerable<Func<AbstractNode, Task>> flyActions)
        {
            // The widget is kept above the popup until both the flights and its collect animation
            // finish.
            using (widget.DisplayWidgetOnTopOf(_popup))
            {
                // All flights run concurrently, staggered only by their own delays, and all target
                // widget.Content.
                await Task
                    .WhenAll(flyActions
                        .Select(a => a(widget.Content)))
                    .WithFastCancellationSafe(StopToken);

                // Skips the widget's collect animation when the controller died during the
                // flights.
                if (IsControllerDead)
                {
                    return;
                }

                await widget.CollectAnimationAsync().WithFastCancellationSafe(StopToken);
            }
        }

        [PublicAPI]
        public class PiggyBreakPopupParams
        {
            public RewardModel[] AllRewards;
            public FeaturedSystemPaymentEvent PaymentEvent;
        }
    }
}
