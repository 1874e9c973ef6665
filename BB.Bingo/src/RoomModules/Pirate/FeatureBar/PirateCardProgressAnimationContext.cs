/*
 * Shows the power-up card effect view inside the layout's "cards_animations" container and lets
 * callers await it as one shared animation. A call made while the effect is still playing awaits
 * that same running task rather than starting another, and once it has completed the next call
 * starts a fresh one. Dispose cancels the shared token, detaches the view if it is still attached
 * and disposes it.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomModules.Pirate.Powerup.Views;
using BB.Bingo.Room.Common.Layout;
using Ioc;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Pirate.FeatureBar
{
    internal class PirateCardProgressAnimationContext : IPirateCardProgressAnimationContext, IDisposable
    {
        private readonly IPiratePowerUpCardEffectView _powerUpCardEffectView;
        private readonly ContainerNode _cardsAnimationPlaceholder;
        private readonly CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();

        /// <summary>
        /// Starts as an already completed task so the first call to
        /// GetPopupCardsEffectAnimationAsync launches the animation.
        /// </summary>
        private Task _cardEffectAnimationTask = Task.CompletedTask;

        public PirateCardProgressAnimationContext(IBingoRoomLayoutView bingoRoomLayoutView,
            IPiratePowerUpCardEffectView powerUpCardEffectView)
        {
            _powerUpCardEffectView = powerUpCardEffectView;
            
            _cardsAnimationPlaceholder = bingoRoomLayoutView.GetNode<ContainerNode>("cards_animations");
        }

        public async Task GetPopupCardsEffectAnimationAsync()
        {
            lock (_cardEffectAnimationTask)
            {
                if (_cardEffectAnimationTask.IsCompleted)
                {
                    _cardEffectAnimationTask = GetCardEffectAnimationAsync();
                }
            }
            
            await _cardEffectAnimationTask;
        }

        public void Dispose()
        {
            _cancellationTokenSource.Cancel();

            if (_powerUpCardEffectView.HasParent())
            {
                _cardsAnimationPlaceholder.RemoveChild(_powerUpCardEffectView);
            }
            
            _powerUpCardEffectView.Dispose();
        }

        private async Task GetCardEffectAnimationAsync()
        {
            _cardsAnimationPlaceholder.AddChild(_powerUpCardEffectView);
            await _powerUpCardEffectView.ShowAsync();
            // Dispose sets cancellation before detaching the view itself, so the removal here is
            // skipped once cancellation has been requested.
            if (_cancellationTokenSource.IsCancellationRequested)
            {
                return;
            }
            _cardsAnimationPlaceholder.RemoveChild(_powerUpCardEffectView);
        }
    }
}
