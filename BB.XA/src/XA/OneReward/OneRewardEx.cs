/*
 * Extends the OneReward client by turning four known string event types into C# events, which
 * AndroidOneReward subscribes to. Every event, known or not, is still passed to the base
 * DispatchEvent afterwards, so the base class keeps its own handling.
 */
using System;
using Com.Cie.Events;
using Com.Cie.One.Reward;

namespace BB.XA.OneReward
{
    public class OneRewardEx:Com.Cie.One.Reward.OneReward
    {
        public event Action<Event> DataReceived = delegate { };
        public event Action<Event> ErrorOccured = delegate { };

        public event Action<Event> PopupDataReceived = delegate { };

        public event Action<Event> StatusChanged = delegate { };
        public override void DispatchEvent(Event e)
        {
            switch (e.Type)
            {
                case "OneRewardEvent.received":
                    DataReceived(e);
                    break;
                case "OneRewardEvent.error":
                    ErrorOccured(e);
                    break;
                case "OneRewardEvent.statusChange":
                    StatusChanged(e);
                    break;
                case "OneRewardPopupEvent.dataReceived":
                    PopupDataReceived(e);
                    break;
            }

            base.DispatchEvent(e);
        }
    }
}
