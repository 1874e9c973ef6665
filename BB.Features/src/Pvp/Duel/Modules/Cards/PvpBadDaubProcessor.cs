/*
 * Handles a wrong daub on a square. Each call adds one miss to the user-blocking config held by
 * the cards info provider. Below the limit, it only raises the bad-daub event for that square.
 * Once the limit is reached, it also blocks user input and raises the user-blocked event.
 */
using BB.Features.Pvp.Core;
using BB.Features.Pvp.Duel.Communication.Models;
using BB.Features.Pvp.Duel.Modules.Cards.Controllers;
using BB.Features.Pvp.Duel.Modules.Cards.Views;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Pvp.Duel.Modules.Cards
{
    internal class PvpBadDaubProcessor : IPvpBadDaubProcessor
    {
        private readonly PvpUserInputBlockingManager _userInputBlockingManager;
        private readonly IPvpCardsModuleInfoProvider _cardsModuleInfoProvider;
        private readonly PvpEventAggregator _eventAggregator;

        public PvpBadDaubProcessor(
            PvpUserInputBlockingManager userInputBlockingManager,
            IPvpCardsModuleInfoProvider cardsModuleInfoProvider,
            PvpEventAggregator eventAggregator)
        {
            _userInputBlockingManager = userInputBlockingManager;
            _cardsModuleInfoProvider = cardsModuleInfoProvider;
            _eventAggregator = eventAggregator;
        }

        public Task ProcessBadDaubAsync(IPvpSquareComponent squareComponent, CancellationToken token)
        {
            // The count goes up before the limit check, so the call that reaches the limit takes
            // the blocking path. With a limit of 3, the first two misses only show the bad daub,
            // and the third blocks the user.
            _cardsModuleInfoProvider.Cards.UserBlockingConfig.AddBadDaub();
            if (!_cardsModuleInfoProvider.Cards.UserBlockingConfig.IsBadDaubsLimitReached)
            {
                return ShowBadDaubAsync(squareComponent);
            }

            return BlockUserAsync(squareComponent, token);
        }

        private Task ShowBadDaubAsync(IPvpSquareComponent squareComponent)
        {
            return _eventAggregator.Duel.SquareBadDaubRequested.RaiseAsync(squareComponent);
        }

        private async Task BlockUserAsync(IPvpSquareComponent squareComponent, CancellationToken token)
        {
            // The block lasts until this using ends. It covers both the bad-daub event and the
            // user-blocked event, and it is also released on the early return or on an exception.
            using (_userInputBlockingManager.RequestBlock())
            {
                await ShowBadDaubAsync(squareComponent);
                // A cancelled token skips only the user-blocked event, because the bad-daub event
                // has already been raised by then.
                if (token.IsCancellationRequested)
                {
                    return;
                }

                await _eventAggregator.Duel.UserBlocked.RaiseAsync(UserBlockingType.BadDaubLimitReached);
            }
        }
    }
}
