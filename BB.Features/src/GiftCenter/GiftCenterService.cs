/*
 * Wraps the gift center API and keeps one countdown for each of the Credits, Powerups and
 * SlotSpins reward types in step with server unlock times. Each fetch or accept response restarts
 * the countdowns for rewards still locked and pushes the gift count and icon timer into the
 * counter service. Each countdown tick is re-raised through UpdateTimer along with its reward
 * type. When a countdown stops after a fetch, UpdateRequire fires so that listeners can fetch
 * again. GetGiftCenterAsync both detaches and re-attaches the Stopped handlers, which prevents
 * duplicate subscriptions across repeated fetches.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Communication.Gifts;
using BB.Features.Communication.Gifts.Dto;
using BB.Features.GiftCenter.Icon;
using BB.Features.Models.Rewards;
using BB.Features.Utils;
using BB.MonosyneExt;
using Monosyne;
using XLog;

namespace BB.Features.GiftCenter
{
    public class GiftCenterService  : IDisposable
    {
        private static readonly Logger Log = LogManager.Default.GetLogger("GiftCenterService");
        private readonly IGiftCenterApi _giftCenterApi;
        private readonly IGiftsCounterService _giftsCounterService;
        private readonly System.Collections.Generic.Dictionary<RewardType, Countdown> _countdowns;

        /// <summary>
        /// Starts with a single free slot, so at most one caller holds it at a time when callers
        /// wait on it; it is not used inside this class.
        /// </summary>
        public readonly SemaphoreSlim Semaphore = new SemaphoreSlim(1);

        /// <summary>
        /// Both events start with an empty handler, so Invoke never runs on a null delegate.
        /// </summary>
        public event System.Action<TimeSpan, RewardType> UpdateTimer = (a, b) => { };
        public event System.Action UpdateRequire = () => { };

        public GiftCenterService(IFramePulse framePulser, IGiftCenterApi giftCenterApi, IGiftsCounterService giftsCounterService)
        {
            _giftCenterApi = giftCenterApi;
            _giftsCounterService = giftsCounterService;
            _countdowns = new System.Collections.Generic.Dictionary<RewardType, Countdown>
            {
                [RewardType.Credits] = new Countdown(framePulser, 1000, 1000),
                [RewardType.Powerups] = new Countdown(framePulser, 1000, 1000),
                [RewardType.SlotSpins] = new Countdown(framePulser, 1000, 1000)
            };
            
            SubscribeCountdown();
        }

        public async Task<AcceptDailyGiftsResponse> AcceptAllDailyGiftsAsync(RewardType[] sendBack)
        {
            AcceptDailyGiftsResponse res = await _giftCenterApi.AcceptAllDailyGiftsAsync(sendBack);
            AcceptGiftsInternal(res);
            return res;
        }

        public async Task<AcceptDailyGiftsResponse> AcceptDailyGiftsAsync(RewardType giftType, bool sendBack)
        {
            AcceptDailyGiftsResponse res = await _giftCenterApi.AcceptDailyGiftsAsync(giftType, sendBack);
            AcceptGiftsInternal(res);
            return res;
        }

        /// <summary>
        /// Unlike GetGiftCenterAsync, this neither detaches nor re-attaches the Stopped handlers,
        /// so whatever subscription the last fetch left stays in place.
        /// </summary>
        private void AcceptGiftsInternal(AcceptDailyGiftsResponse acceptedGifts)
        {
            ChangeCountdowns(acceptedGifts.dailyGifts);
            _giftsCounterService.SetGiftsCount(acceptedGifts.countGifts, acceptedGifts.Timestamp);
            _giftsCounterService.SetCountdown(acceptedGifts.iconTimer.ToDateTime());
        }

        public async Task<GiftCenterResponse> GetGiftCenterAsync()
        {
            Log.Info("Update gift center");
            // Stops every countdown and detaches TimerStopped before the request. Because
            // detaching comes first, stopping the timers here cannot trigger UpdateRequire.
            UnsubscribeTimersStop();


            GiftCenterResponse response = await _giftCenterApi.GetGiftCenterAsync();


            // During maintenance the countdowns stay stopped and the counter service is not
            // updated; the response is still returned.
            if (!response.is_maintenance)
            {
                ChangeCountdowns(response.dailyGifts);


                // Attached only after the countdowns have been restarted, so a later expiry of any
                // countdown raises UpdateRequire once.
                SubscribeTimersStop();


                _giftsCounterService.SetGiftsCount(response.countGifts, response.Timestamp);
                _giftsCounterService.SetCountdown(response.iconTimer.ToDateTime());
            }

            return response;
        }

        public void Update()
        {
            UpdateRequire();
        }


        public void Dispose()
        {
            UnsubscribeTimersStop();

            foreach (var countdown in _countdowns)
            {
                countdown.Value.Dispose();
            }
        }

        /// <summary>
        /// Restarts a countdown only when the unlock time is more than one second ahead. For
        /// example, an unlock 5 s away starts the countdown, while 0.5 s away or unlockTime 0 sets
        /// unlockTime to 0 on the dto instead. Reward types with no countdown in _countdowns are
        /// skipped.
        /// </summary>
        private void ChangeCountdowns(System.Collections.Generic.Dictionary<RewardType, GiftDto> gifts)
        {
            foreach (var gift in gifts)
            {
                RewardType type = gift.Key;
                GiftDto giftDto = gift.Value;
                var actTime = giftDto.unlockTime.ToDateTime();

                if (giftDto.unlockTime > 0)
                {
                    if (actTime.Subtract(Time.Now).TotalSeconds > 1)
                    {
                        if (!_countdowns.TryGetValue(type, out Countdown countdown))
                        {
                            continue;
                        }

                        countdown.Start(actTime);
                    }
                    else
                    {
                        giftDto.unlockTime = 0;
                    }
                }
                else
                {
                    giftDto.unlockTime = 0;
                }
            }
        }

        private void SubscribeCountdown()
        {
            foreach (System.Collections.Generic.KeyValuePair<RewardType, Countdown> countdown in _countdowns)
            {
                // Since C# 5, each foreach iteration captures its own countdown variable, so each
                // handler reports the key of the countdown it belongs to.
                countdown.Value.Updated +=  time => UpdateTimer.Invoke(time, countdown.Key);
            }
        }


        private void SubscribeTimersStop()
        {
            foreach (var countdown in _countdowns)
            {
                countdown.Value.Stopped += TimerStopped;
            }
        }


        private void UnsubscribeTimersStop()
        {
            foreach (var countdown in _countdowns)
            {
                countdown.Value.Stopped -= TimerStopped;
                countdown.Value.Stop();
            }
        }


        /// <summary>
        /// Detaches and stops every countdown before raising UpdateRequire, so one expiring timer
        /// produces one update request until the next fetch re-attaches the handlers.
        /// </summary>
        private void TimerStopped(TimeSpan obj)
        {
            Log.Info("Timer stopped");
            UnsubscribeTimersStop();
            UpdateRequire.Invoke();
        }
    }
}
