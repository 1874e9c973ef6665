/*
 * Moves the one-card and two-card bundle nodes into a tutorial tooltip, optionally adds a pointer
 * tooltip that follows the two-card buy button, and waits for whichever comes first: a click on
 * either buy button or the tooltip closing. Separate click handlers record the chosen bundle in
 * the shared context and report analytics with the card count. Closing the tooltip marks the step
 * Skipped and tells the context to skip the tutorial. The step then restores the bundles and keeps
 * waiting for a buy click. For the whole step, the rack's ViewsInitialized event re-applies the
 * configured locks.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.SelectBundle.Views;
using BB.Features.Tutorial.Steps;
using BB.Features.Tutorial.Steps.Focus;
using BB.Features.Tutorial.Views;
using BB.MonosyneExt;
using Core;
using Core.Utils;
using Monosyne;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.Bingo.RoomModules.FtueTutorial.BuyCardsScreen.Steps
{
    /// <summary>
    /// The one-card and two-card bundles are shown inside a tutorial tooltip.
    /// Of 2 bundles, player needs to choose whether to buy 1 cards or 2.
    /// Tutorial proceeds to next step into this hierarchy after player buys respective bundle.
    /// Closing the tooltip skips the tutorial; the step then still waits for the player to buy one of the bundles.
    /// </summary>
    internal class FtueBcsChooseCardsStep : AbstractFocusStep<IFtueBcsTutorialStepContext, IOperationResult>,
        ITutorialStepWithResult<IFtueBcsTutorialStepContext>
    {
        /// <summary>
        /// When null, no pointer tooltip is created and a null disposable takes its place.
        /// </summary>
        private readonly TooltipParams _fingerTooltipParams;

        /// <summary>
        /// Analytics callbacks set by WithAnalyticsAction; any of them may be null because every
        /// call site uses ?.Invoke.
        /// </summary>
        private Action _impressionAction;
        private Action<int> _uiClickAction;
        private Action _uiClickActionClose;

        /// <summary>
        /// Stored so the instance click handlers can write the chosen bundle into the shared
        /// context.
        /// </summary>
        private IFtueBcsTutorialStepContext _context;

        public FtueBcsChooseCardsStep(TutorialStepId id, Func<int, string> tooltipNameFactory, TooltipParams fingerTooltipParams)
            : base(id, tooltipNameFactory, new NavigationParams(true, true))
        {
            _fingerTooltipParams = fingerTooltipParams;
        }

        public TutorialStepResult Result { get; private set; }

        /// <summary>
        /// Returns the same instance so it can be chained after construction.
        /// </summary>
        public FtueBcsChooseCardsStep WithAnalyticsAction(
            Action impressionAction,
            Action<int> uiClickAction,
            Action uiClickActionClose)
        {
            _impressionAction = impressionAction;
            _uiClickAction = uiClickAction;
            _uiClickActionClose = uiClickActionClose;

            return this;
        }

        protected override async Task<IOperationResult> ExecuteInternalAsync(IFtueBcsTutorialStepContext context)
        {
            // Reset on every run so a skip from an earlier run does not carry over; only
            // OnCloseButtonClicked changes it.
            Result = TutorialStepResult.Completed;
            _context = context;

            var token = context.Controller.StopToken;

            // A config of another type for this Id throws InvalidCastException here.
            var config = (FtueBcsChooseCardsStepConfig)context.GetStepConfig(Id);

            var (tooltip, tooltipDisposable) = CreateAndAddTooltip((int) config.TooltipId, () => Vector2D.Zero, context);
            var buyOneCardButton = config.BuyOneCardButton;
            var buyTwoCardsButton = config.BuyTwoCardsButton;

            var oneCardBundle = config.OneCardBundle;
            var twoCardsBundle = config.TwoCardsBundle;
            // Saving initial relative positions to restore them after being repositioned in tooltip
            var snapParent1 = oneCardBundle.SwapParentSavingPosition(tooltip.Content);
            var snapParent2 = twoCardsBundle.SwapParentSavingPosition(tooltip.Content);

            // Only the disposable is kept; the position lambda re-reads the button's world
            // position each time it is called.
            var fingerTooltipDisposable = _fingerTooltipParams != null
                ? CreateAndAddTooltip(
                        _fingerTooltipParams.Index,
                        () => TutorialSceneUtils.GetWorldPosition(buyTwoCardsButton),
                        context,
                        () => buyTwoCardsButton
                    )
                    .Item2
                : Disposable.NullDisposable;

            // OnCloseButtonClicked removes itself, and it is removed again after the wait, so it
            // never fires twice.
            tooltip.Closing += OnCloseButtonClicked;
            // Stays subscribed through the skipped phase too and is removed on both return paths.
            config.BundleRackView.ViewsInitialized += OnBundleRackViewInitialized;
            // These outer disposables outlive the skipped phase, so the pointer tooltip and the
            // click recording stay active while waiting for a purchase after a skip.
            using (fingerTooltipDisposable)
            using (SubscribeForUiActions(buyOneCardButton, buyTwoCardsButton))
            {
                // The inner disposables end before the skip wait, which removes the tooltip and
                // sun modal and returns both bundles to their saved parents.
                using (tooltipDisposable)
                using (snapParent1)
                using (snapParent2)
                using (FtueBcsStepUtils.AddSunEffectModal(context, config.SunPlaceholder))
                {
                    _impressionAction?.Invoke();

                    await Task.WhenAny(
                        TaskUtils.FromEventSafe(
                            h => buyOneCardButton.Clicked += h,
                            h => buyOneCardButton.Clicked -= h,
                            token),
                        TaskUtils.FromEventSafe(
                            h => buyTwoCardsButton.Clicked += h,
                            h => buyTwoCardsButton.Clicked -= h,
                            token),
                        TaskUtils.OperationResultFromEvent<OperationResult<Unit>>(
                            h => tooltip.Closing += h,
                            h => tooltip.Closing -= h,
                            token)
                    );

                    // Needed on the buy-click path, where the close handler never ran; removing an
                    // absent handler has no effect.
                    tooltip.Closing -= OnCloseButtonClicked;
                    // On the skip path the tooltip is already closing, so it is only hidden
                    // explicitly after a buy click.
                    if (Result == TutorialStepResult.Completed)
                    {
                        await tooltip.HideAsync();
                        // A stop during the wait or the hide animation ends here with Cancelled;
                        // the usings still dispose everything.
                        if (token.IsCancellationRequested)
                        {
                            config.BundleRackView.ViewsInitialized -= OnBundleRackViewInitialized;
                            return OperationResult.Cancelled;
                        }
                    }
                }

                // If FTUE is skipped, the step still waits for the player to buy one of the bundles
                if (Result == TutorialStepResult.Skipped)
                {
                    // Tooltip closing is no longer a way out, so only a purchase or the token ends
                    // this wait.
                    await Task.WhenAny(
                        TaskUtils.FromEventSafe(
                            h => buyOneCardButton.Clicked += h,
                            h => buyOneCardButton.Clicked -= h,
                            token),
                        TaskUtils.FromEventSafe(
                            h => buyTwoCardsButton.Clicked += h,
                            h => buyTwoCardsButton.Clicked -= h,
                            token)
                    );
                }
            }

            // Not reached on the cancelled return above, which unsubscribes the rack handler itself.
            config.BundleRackView.ViewsInitialized -= OnBundleRackViewInitialized;

            // Returned on both the buy and skip paths; callers tell them apart through Result.
            return OperationResult.Completed;

            void OnCloseButtonClicked(OperationResult<Unit> _)
            {
                tooltip.Closing -= OnCloseButtonClicked;
                _uiClickActionClose?.Invoke();
                context.SkipFtueBcsTutorial();
                Result = TutorialStepResult.Skipped;
            }

            // Runs on each ViewsInitialized during the step.
            void OnBundleRackViewInitialized()
            {
                FtueBcsStepUtils.LockNodes(config.NodesToLock, config.ButtonsToLock);
            }
        }

        /// <summary>
        /// Disposing the result removes both handlers, which keeps them in step with the outer
        /// using block.
        /// </summary>
        private IDisposable SubscribeForUiActions(AbstractButtonNode buyOneCardButton, AbstractButtonNode buyTwoCardsButton)
        {
            buyOneCardButton.Clicked += OnBuyOneCardButtonClicked;
            buyTwoCardsButton.Clicked += OnBuyTwoCardsButtonClicked;
            return new DisposableSource(() =>
            {
                buyOneCardButton.Clicked -= OnBuyOneCardButtonClicked;
                buyTwoCardsButton.Clicked -= OnBuyTwoCardsButtonClicked;
            });
        }

        private void OnBuyOneCardButtonClicked()
        {
            // FtueBcsProcessCardsBoughtStep reads this flag to choose its digit state.
            _context.IsOnlyOneCardBought = true;
            // Reports the card count bought, 1 here and 2 in the two-card handler.
            _uiClickAction?.Invoke(1);
        }

        private void OnBuyTwoCardsButtonClicked()
        {
            _context.IsOnlyOneCardBought = false;
            _uiClickAction?.Invoke(2);
        }
    }
}
