/*
 * Feeds the gifts counter from two sources: pushed GIFT_CENTER_GIFTS_COUNT messages and
 * check-updates responses. Both pass a server time to SetGiftsCount, so whichever count is older
 * is dropped. The message subscription is made in the constructor and released in Dispose.
 */
using System;
using BB.Features.Communication;
using BB.Features.Communication.Gifts.Dto;
using BB.Features.Communication.User.Model;
using BB.Features.Composition.Infra;
using BB.IxtalorMessaging;
using BB.MonosyneExt;

namespace BB.Features.GiftCenter.Icon
{
    internal class InboxCounterUpdateProcessor : ICheckUpdatesResponseProcessor, IAuthScopeInitializer
    {
        private const string MessageType = "GIFT_CENTER_GIFTS_COUNT";
        
        private readonly IGiftsCounterService _counterService;
        private readonly IDisposable _giftsCountSubscription;

        public InboxCounterUpdateProcessor(IGiftsCounterService counterService, 
            IIxtalorMessagingListener ixtalorMessagingListener)
        {
            _counterService = counterService;

            _giftsCountSubscription = ixtalorMessagingListener.Subscribe<GiftsCountDto>(MessageType, 
                giftsCountDto => _counterService.SetGiftsCount(giftsCountDto.count, giftsCountDto.updatedAt.ToDateTime()));
        }

        public void Process(CheckUpdatesResponse response)
        {
            // Responses without inbox data leave both the count and the countdown unchanged.
            if (response.inbox != null && response.inbox.data != null)
            {
                _counterService.SetGiftsCount(response.inbox.data.count, response.timestamp.ToDateTime());
                // The icon timer becomes the next gift date, which updates the countdown.
                _counterService.SetCountdown(response.inbox.data.iconTimer.ToDateTime());
            }
        }

        public void Dispose()
        {
            _giftsCountSubscription.Dispose();
        }
    }
}
