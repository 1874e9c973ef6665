/*
 * Balance presenter for the V2 top UI that adds nothing of its own; it passes the text node, frame
 * pulse, coin events and start balance to BalancePresenterBase.
 */
using BB.Features.User.Inventory.Coins;
using BB.Slots.Common.Ui.Top.Presenters.Common;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Slots.Common.Ui.Top.Presenters.V2
{
    internal class BalanceV2Presenter : BalancePresenterBase
    {
        public BalanceV2Presenter(BitmapTextNode balanceText, IFramePulse pulse, ICoinsEventProducer eventProducer, long initBalance)
            : base(balanceText, pulse, eventProducer, initBalance)
        {
        }
    }
}
