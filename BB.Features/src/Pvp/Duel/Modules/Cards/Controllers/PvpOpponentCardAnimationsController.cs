/*
 * Plays the opponent bingo view each time OpponentBingoCalled is raised while the controller runs.
 * The handler creates the view with the stop token, attaches it and awaits its show, so the
 * handler's task completes only after the view's ShowAsync does.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.Pvp.Core;
using BB.Features.Pvp.Duel.Modules.Cards.Factories;
using BB.Features.Pvp.Duel.Modules.Cards.Views;
using BB.Utils;

namespace BB.Features.Pvp.Duel.Modules.Cards.Controllers
{
    internal class PvpOpponentCardAnimationsController : ControllerBase
    {
        private readonly PvpEventAggregator     _eventsAggregator;
        private readonly IPvpCardViewsFactory   _cardViewsFactory;

        public PvpOpponentCardAnimationsController(PvpEventAggregator eventsAggregator, IPvpCardViewsFactory cardViewsFactory)
        {
            _eventsAggregator  = eventsAggregator;
            _cardViewsFactory  = cardViewsFactory;
        }

        public override bool HasFastInitialization => true;

        protected override void OnInitialize() {}

        protected override void OnStart()
        {
            _eventsAggregator.Duel.OpponentBingoCalled.Subscribe(OnOpponentBingoCalledAsync);
        }

        protected override void OnStop()
        {
            _eventsAggregator.Duel.OpponentBingoCalled.Unsubscribe(OnOpponentBingoCalledAsync);
        }

        protected override void OnDispose() { }

        private async Task OnOpponentBingoCalledAsync()
        {
            var viewResult = await _cardViewsFactory.CreateOpponentBingoViewAsync(StopToken);
            // A cancelled creation is reported as a bubbling error, and nothing is shown.
            if (viewResult.IsCancelled)
            {
                DispatchBubblingEvent(new PvpErrorEvent(113005, "Opponent bingo animation creation failed"));
                return;
            }

            // The controller ended after the view was created, so the view is released instead of
            // being attached.
            if (IsControllerDead)
            {
                viewResult.DisposeIfCompleted();
                return;
            }

            var view = viewResult.Result;
            // Each raise creates and attaches a view of its own.
            Canvas.AddChild(view);

            await view.ShowAsync();
        }
    }
}
