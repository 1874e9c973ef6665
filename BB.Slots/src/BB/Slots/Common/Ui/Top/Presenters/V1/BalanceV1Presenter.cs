/*
 * V1 balance display that also switches a coin animation node to its "anim" state when the balance
 * rises, on top of the base counting animation.
 */
using System.Threading.Tasks;
using BB.Features.User.Inventory.Coins;
using BB.MonosyneExt.Utils;
using BB.Slots.Common.Ui.Top.Presenters.Common;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Ui.Top.Presenters.V1
{
    internal class BalanceV1Presenter : BalancePresenterBase
    {
        private readonly ControlNode _coinAnimation;
        public BalanceV1Presenter(BitmapTextNode balanceText, 
            IFramePulse pulse, 
            ICoinsEventProducer eventProducer,
            long initBalance,
            ControlNode coinAnimation)
            : base(balanceText, pulse, eventProducer, initBalance) =>
            _coinAnimation = coinAnimation;

        /// <summary>
        /// This is reached only for increases, since the base class writes decreases directly; the
        /// coin state is set before the count-up starts.
        /// </summary>
        protected override Task UpdateBalanceAsync(long newCoins, long prevCoins)
        {
            _coinAnimation.ToState("anim");
            
            return base.UpdateBalanceAsync(newCoins, prevCoins);
        }
    }
}
