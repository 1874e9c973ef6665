using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Features.Communication.Gifts;
using BB.Features.Communication.Gifts.Dto;
using BB.Features.Composition.Infra;
using BB.Features.GiftCenter;
using BB.Features.GiftCenter.Composition;
using BB.Features.GiftCenter.Icon;
using BB.Features.Models.Rewards;
using Ioc;
using Ioc.Autofac;
using Monosyne;
using Xunit;

namespace BB.Features.Tests
{
    public class GiftCenterTests
    {
        /// <summary>The server's answers to the gift center calls.</summary>
        private class Server : IGiftCenterApi
        {
            public GiftCenterResponse Inbox;
            public AcceptDailyGiftsResponse Accepted;
            public readonly List<RewardType> Collected = new List<RewardType>();

            public Task<GiftCenterResponse> GetGiftCenterAsync() => Task.FromResult(Inbox);

            public Task<AcceptDailyGiftsResponse> AcceptDailyGiftsAsync(RewardType giftType, bool sendBack)
            {
                Collected.Add(giftType);
                return Task.FromResult(Accepted);
            }

            public Task<AcceptDailyGiftsResponse> AcceptAllDailyGiftsAsync(RewardType[] sendBack) => throw new NotSupportedException();
            public Task<AcceptCollectionGiftResponse> AcceptCollectionItemAsync(string[] messageIds) => throw new NotSupportedException();
            public Task<SendMessageResponse> SendMessageAsync(MessageType messageType, string message, RewardType rewardType, int itemId) => throw new NotSupportedException();
            public Task<SendMessageResponse> SendMessageAsync(string requestId, MessageType messageType, string message, string[] recipients, RewardType rewardType, int platformId, int itemId) => throw new NotSupportedException();
            public Task<GenericMessageResponse> RemoveExclusionAsync(string messageId) => throw new NotSupportedException();
            public Task<GenericMessageResponse> InstrumentMessageAsync(string messageId) => throw new NotSupportedException();
        }

        [Fact]
        public async Task Inbox_lists_the_servers_gifts_and_collecting_one_updates_the_gift_count()
        {
            long inAnHour = new DateTimeOffset(DateTime.UtcNow.AddHours(1)).ToUnixTimeSeconds();
            var server = new Server
            {
                Inbox = new GiftCenterResponse
                {
                    countGifts = 3,
                    Timestamp = new DateTime(2026, 12, 13, 10, 0, 0),
                    dailyGifts = new Dictionary<RewardType, GiftDto>
                    {
                        [RewardType.Credits] = new GiftDto { unclaimed = 3, unlockTime = 1000, senders = new[] { "7", "8", "9" } },
                        [RewardType.Powerups] = new GiftDto { unclaimed = 0, unlockTime = inAnHour }
                    }
                },
                Accepted = new AcceptDailyGiftsResponse
                {
                    countGifts = 0,
                    Timestamp = new DateTime(2026, 12, 13, 10, 5, 0),
                    dailyGifts = new Dictionary<RewardType, GiftDto> { [RewardType.Credits] = new GiftDto { unlockTime = inAnHour } }
                }
            };

            using (IContainer container = new AutofacContainer())
            {
                var builder = container.CreateBuilder();
                new GiftCenterModule().Load(builder);
                builder.RegisterInstance<IGiftCenterApi>(server);
                builder.RegisterInstance<IFramePulse>(new FramePulse()).Keyed("FramePulse");
                builder.Build();

                using (IContainer session = container.OpenScope(LifetimeScopeNames.Authenticated))
                {
                    var service = session.Resolve<GiftCenterService>();
                    var counter = session.Resolve<IGiftsCounterService>();

                    GiftCenterResponse inbox = await service.GetGiftCenterAsync();

                    // The credits gift is past its unlock time, so it is shown as ready to collect;
                    // the power-ups gift still counts down.
                    Assert.Equal(3, inbox.dailyGifts[RewardType.Credits].unclaimed);
                    Assert.Equal(0, inbox.dailyGifts[RewardType.Credits].unlockTime);
                    Assert.Equal(inAnHour, inbox.dailyGifts[RewardType.Powerups].unlockTime);
                    Assert.Equal(3, counter.Count);

                    await service.AcceptDailyGiftsAsync(RewardType.Credits, false);

                    Assert.Equal(new[] { RewardType.Credits }, server.Collected);
                    Assert.Equal(0, counter.Count);
                }
            }
        }
    }
}
