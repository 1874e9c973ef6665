/*
 * Looks up an inbox message's expiration date, and itemId is 0 when omitted.
 */
using System;
using BB.Features.Communication.Gifts.Dto;
using BB.Features.Models.Rewards;

namespace BB.Features.GiftCenter.InboxTimers {
    public interface IInboxTimersFacade {
        DateTime GetMessageExpirationDate(MessageType message, RewardType reward, int itemId = 0);
    }
}
