/*
 * Shows the player's coin balance in a text node and keeps it in step with coin change events from
 * ICoinsEventProducer. The constructor writes the starting balance before subscribing. Increases
 * are counted up through the animator, while decreases are written at once. Dispose releases the
 * animator and drops the subscription.
 */
using System.Threading.Tasks;
using BB.Features.User.Inventory.Coins;
using BB.Slots.Common.Ui.Top.States;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Ui.Top.Presenters.Common
{
    internal abstract class BalancePresenterBase : ITopUiPresenter
    {
        private const float BalanceAnimDuration = 1000f;

        private readonly ICoinsEventProducer _eventProducer;
        private readonly AbstractTextRendererNode _balanceText;
        private readonly Animator _animator;

        protected BalancePresenterBase(
            BitmapTextNode balanceText,
            IFramePulse pulse,
            ICoinsEventProducer eventProducer,
            long initBalance)
        {
            _balanceText = balanceText;
            _animator = new Animator(pulse);
            _eventProducer = eventProducer;
            SetBalance(initBalance);
            _eventProducer.Changed += UpdateBalance;
        }

        /// <summary>
        /// For example, a change from 1000 to 1500 counts up through the animation, while 1500 to
        /// 1200, or an unchanged value, is written straight away.
        /// </summary>
        private async void UpdateBalance(long newCoins, long prevCoins)
        {
            if (newCoins > prevCoins)
            {
                await UpdateBalanceAsync(newCoins, prevCoins);
            }
            else
            {
                SetBalance(newCoins);
            }
        }

        protected virtual async Task UpdateBalanceAsync(long newCoins, long prevCoins)
        {
            _animator.LinearDiscreteInterpolation(BalanceAnimDuration, prevCoins, newCoins, SetBalance);
            await _animator.AnimateAsync();
            // Writes the exact final value once the animation ends, so the text never stays on an
            // intermediate step of the interpolation.
            SetBalance(newCoins);
        }

        private void SetBalance(long amount)
        {
            _balanceText.SetText(amount.ToCommaSeparatedString());
        }

        public void UpdateState(TopUiState state)
        {
        }

        public void Adjust()
        {
        }

        public virtual void Dispose()
        {
            _animator.DisposeIfNotNull();
            _eventProducer.Changed -= UpdateBalance;
        }
    }
}
