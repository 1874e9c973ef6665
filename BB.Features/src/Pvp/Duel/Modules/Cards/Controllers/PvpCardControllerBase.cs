/*
 * Runs the shared lifecycle of a card controller: a subclass supplies the view and the loading
 * hooks, and the sealed overrides fix their order. OnStart creates the view, attaches it,
 * subscribes to ShowCardsRequested and then calls OnCardLoading. OnStop unsubscribes and, only if
 * a view was attached, calls OnCardUnloading before detaching it.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.Pvp.Core;
using BB.Features.Pvp.Duel.Modules.Cards.Layout;
using BB.Features.Pvp.Duel.Modules.Cards.Views;
using BB.Utils;
using Core;
using System.Threading.Tasks;

namespace BB.Features.Pvp.Duel.Modules.Cards.Controllers
{
    internal abstract class PvpCardControllerBase : ControllerBase
    {
        private readonly PvpCardsEventAggregator _cardsEventAggregator;
        private readonly IPvpCardComponent       _cardComponent;

        protected readonly PvpCardControllerParameters Parameters;
        protected readonly PvpEventAggregator          EventAggregator;

        /// <summary>
        /// Null until OnStart attaches the view; BlockCards, UnblockCards and the show handler all
        /// read it.
        /// </summary>
        protected IPvpCardView CardView;

        protected abstract Task<IOperationResult<IPvpCardView>> CreateCardViewAsync();

        protected abstract void OnCardLoading();
        protected abstract void OnCardUnloading();

        protected PvpCardControllerBase(PvpCardControllerParameters parameters, PvpEventAggregator eventAggregator,
            PvpCardsEventAggregator cardsEventAggregator, IPvpCardComponent cardComponent)
        {
            Parameters         = parameters;
            EventAggregator    = eventAggregator;
            _cardsEventAggregator = cardsEventAggregator;
            _cardComponent     = cardComponent;
        }

        public sealed override bool HasFastInitialization => true;

        protected sealed override void OnInitialize() {}

        protected sealed override async void OnStart()
        {
            var viewResult = await CreateCardViewAsync();
            // A cancelled creation is reported as a bubbling error, and no view, subscription or
            // loading hook follows.
            if (viewResult.IsCancelled)
            {
                DispatchBubblingEvent(new PvpErrorEvent(113005, "Card creation failed"));
                return;
            }

            // The controller ended during creation, so the view is released and neither the
            // subscription nor OnCardLoading happens.
            if (IsControllerDead)
            {
                viewResult.DisposeIfCompleted();
                return;
            }

            CardView = viewResult.Result;
            Canvas.AddChild(CardView);

            _cardsEventAggregator.ShowCardsRequested.Subscribe(OnShowCardsRequestedAsync);

            OnCardLoading();
        }

        protected sealed override void OnStop()
        {
            _cardsEventAggregator.ShowCardsRequested.Unsubscribe(OnShowCardsRequestedAsync);

            // CardView is set and OnCardLoading called in the same synchronous run, so this check
            // keeps the unloading hook paired with a loading call.
            if (CardView != null)
            {
                OnCardUnloading();
                Canvas.RemoveChild(CardView);
            }
        }

        protected sealed override void OnDispose() {}

        /// <summary>
        /// Stops input and shows the overlay together; UnblockCards reverses both.
        /// </summary>
        protected void BlockCards()
        {
            CardView.BlockEvents();
            CardView.ShowBlockingOverlay();
        }

        protected void UnblockCards()
        {
            CardView.UnblockEvents();
            CardView.HideBlockingOverlay();
        }

        /// <summary>
        /// Starts the appearing animation without waiting on it and returns the component's show
        /// task, so the returned task tracks the component rather than the animation.
        /// </summary>
        private Task OnShowCardsRequestedAsync()
        {
            CardView.RunAppearingAnimation();
            return _cardComponent.ShowAsync();
        }
    }
}
