/*
 * Coordinates the daily bonus flow between the server API and the shared session model: fetching
 * credit and coin tables, claiming free credits, requesting and spinning the wheel, and moving the
 * model between states. The info, claim and spin calls hold the session update service's lock, so
 * they run one at a time with other holders of that lock; the wheel requests and state helpers do
 * not take it. Wheel data from the server is validated before use, and the purchase rendering
 * models are rebuilt from each spin or wheel response. State changes go out through the event
 * dispatcher, while a collected bonus and a finished wheel are signalled through this class's two
 * events.
 */
namespace BB.Features.DailyBonus
{
    using Communication;
    using Communication.Model;
    using DailyWheel.Communication.Dto;
    using DailyWheel.Communication.Models;
    using Exceptions;
    using FeaturedSystem.Dto;
    using FeaturedSystem.Features;
    using FeaturedSystem.Features.Model;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using XLog;
    using System.Threading;
    using BB.Features.Communication;
    using BB.Features.DailyBonus.Models;
    using BB.MonosyneExt;
    using BB.Utils;
    using BB.Features.DailyBonus.Extensions;

    internal class DailyBonusFacade : IDailyBonusFacade
    {
        private static readonly Logger Log = LogManager.Default.GetLogger("DailyBonusFacade");

        private readonly GameSession _gameSession;
        private readonly IDailyBonusEventDispatcher _dailyBonusEventDispatcher;
        private readonly ISessionUpdateService _sessionUpdateService;
        private readonly IDailyBonusApi _dailyBonusApi;
        private readonly IFeatureFactory _featureFactory;

        /// <summary>
        /// Both events start with an empty delegate, so raising them with no subscribers does not
        /// throw a null reference.
        /// </summary>
        public event Action<DailyBonusModel> BonusCollected = delegate { };
        public event Action WheelsCollected = delegate { };

        /// <summary>
        /// Reads through to the session each time, so every write below changes the shared session
        /// model that the update processor also writes and dispatches.
        /// </summary>
        public DailyBonusModel DailyBonus => _gameSession.DailyBonus;

        public IDailyBonusWheelInfoProvider DailyWheelInfo { get; }

        /// <summary>
        /// Starts empty and is replaced as a whole array by CollectPurchaseFeatures after each
        /// spin, wheel or propose-to-buy request.
        /// </summary>
        public RenderingModel[] PurchaseRenderingModels { get; private set; } = Array.Empty<RenderingModel>();

        public DailyBonusFacade(GameSession gameSession,
            IDailyBonusEventDispatcher dailyBonusEventDispatcher,
            ISessionUpdateService sessionUpdateService,
            IDailyBonusApi dailyBonusApi, 
            IDailyBonusWheelInfoProvider wheelInfoProvider,
            IFeatureFactory featureFactory)
        {
            _gameSession = gameSession;
            _dailyBonusEventDispatcher = dailyBonusEventDispatcher;
            _sessionUpdateService = sessionUpdateService;
            _dailyBonusApi = dailyBonusApi;
            _featureFactory = featureFactory;
            DailyWheelInfo = wheelInfoProvider;
        }

        #region Communication

        public async Task<bool> GetInfoAsync(CancellationToken token)
        {
            Log.Trace(nameof(GetInfoAsync));

            // The token is checked only after the lock is acquired, so a request cancelled while
            // waiting returns false without calling the server; disposing the lock releases it
            // even if the API call throws.
            using (await _sessionUpdateService.LockAsync())
            {
                if (!token.IsCancellationRequested)
                {
                    var response = await _dailyBonusApi.GetInfoAsync();

                    DailyBonus.CreditsInfo = response.credits.Select(x => x.ToModel()).ToArray();
                    DailyBonus.CoinsInfo = response.coins.Select(x => x.ToModel()).ToArray();

                    return true;
                }
            }

            return false;
        }

        public async Task<bool> ClaimAsync(CancellationToken token)
        {
            Log.Trace(nameof(ClaimAsync));

            using (await _sessionUpdateService.LockAsync())
            {
                if (!token.IsCancellationRequested)
                {
                    var response = await _dailyBonusApi.RedeemFreeCreditsAsync();

                    ValidateRedeemFreeCredits(response);

                    // Local clock minus server clock, used to move server times onto the local
                    // clock: local 12:00:05 and server 12:00:00 give a 5 second shift, so a
                    // next_date of 13:00:00 is stored as 13:00:05.
                    var timeShift = Time.Now - response.Timestamp;

                    DailyBonus.NextDate = response.next_date.ToDateTime() + timeShift;
                    // The state moves to ReadyToSpin whether or not rewards came back, and no
                    // dispatch is made here.
                    DailyBonus.State = DailyBonusState.ReadyToSpin;

                    // True and BonusCollected come only with at least one reward; an empty or null
                    // reward list returns false even though NextDate and State were already
                    // updated.
                    if (!response.rewards.IsNullOrEmpty())
                    {
                        BonusCollected(DailyBonus);

                        return true;
                    }
                }
            }

            return false;
        }

        public async Task<int> SpinAsync(
            string hash,
            IReadOnlyDictionary<string, string> serverInstrumentationData,
            int flowType)
        {
            Log.Trace(nameof(SpinAsync));

            // Takes no cancellation token, so the server is always called once the lock is held;
            // if validation throws, the previous purchase rendering models are kept.
            using (await _sessionUpdateService.LockAsync())
            {
                var response = await _dailyBonusApi.SpinAsync(hash, serverInstrumentationData, flowType);

                ValidateSpinResponse(response);
                CollectPurchaseFeatures(response.feature_structures);

                return response.wedge;
            }
        }

        /// <summary>
        /// A null wheel in the response means cooling down and a present one means in the wheel;
        /// the dispatcher fires only when this changes the current state.
        /// </summary>
        public async Task RequestWheelAsync()
        {
            var response = await _dailyBonusApi.GetWheelAsync();

            ValidateWheel(response.wheel);

            var state = response.wheel != null
                ? DailyBonusState.InWheel
                : DailyBonusState.CoolingDown;

            CollectPurchaseFeatures(response.feature_structures);

            if (DailyBonus.State != state)
            {
                DailyBonus.State = state;
                _dailyBonusEventDispatcher.Dispatch(DailyBonus);
            }
        }

        /// <summary>
        /// Same validation and purchase-model refresh as RequestWheelAsync, but the bonus state is
        /// left untouched.
        /// </summary>
        public async Task RequestProposeToBuyWheelAsync()
        {
            var response = await _dailyBonusApi.GetProposeToBuyWheelAsync();

            ValidateWheel(response.wheel);

            CollectPurchaseFeatures(response.feature_structures);
        }

        public Task SendPrsRewardAnimationShownAsync()
        {
            return _dailyBonusApi.SendChangeTierAnimationSeenRequestAsync();
        }

        #endregion
        #region Statemachine

        /// <summary>
        /// Calling this when already cooling down does nothing, so no duplicate dispatch is sent.
        /// </summary>
        public void ToCoolingDownState()
        {
            if (DailyBonus.State != DailyBonusState.CoolingDown)
            {
                DailyBonus.State = DailyBonusState.CoolingDown;
                _dailyBonusEventDispatcher.Dispatch(DailyBonus);
            }
        }

        /// <summary>
        /// WheelsCollected is raised only in the CoolingDown state; in any other state the call has
        /// no effect.
        /// </summary>
        public void Finish()
        {
            if (DailyBonus.State == DailyBonusState.CoolingDown)
            {
                WheelsCollected();
            }
        }

        #endregion

        #region Validations
        /// <summary>
        /// Only Ok and StatusCodePartialOk are accepted, and then the wheel is checked; any other
        /// code throws with that code attached.
        /// </summary>
        private static void ValidateSpinResponse(SpinResponse response)
        {
            if (response.status_code.In(SpinStatus.Ok, SpinStatus.StatusCodePartialOk))
            {
                ValidateWheel(response.wheel);

                return;
            }

            throw new DailyBonusIncorrectSpinStatusException(response.status_code, 
                $"Incorrect spin status code: {response.status_code}");
        }

        /// <summary>
        /// A null wheel passes as no wheel; a present one needs a non-empty hash, non-zero type and
        /// wheel_id and at least one wedge, or the exception lists all four values.
        /// </summary>
        private static void ValidateWheel(DailyBonusWheelDto wheel)
        {
            if (wheel != null)
            {
                if (string.IsNullOrEmpty(wheel.hash)
                    || wheel.type == 0
                    || wheel.wheel_id == 0
                    || wheel.wedges.IsNullOrEmpty())
                {
                    throw new DailyBonusInvalidWheelDataException(
                        $"hash: {wheel.hash}, type: {wheel.type}, wheel_id: {wheel.wheel_id}, wedges has data: {!wheel.wedges.IsNullOrEmpty()}");
                }
            }
        }
        /// <summary>
        /// A null feature array yields an empty array, so readers of PurchaseRenderingModels never
        /// get null.
        /// </summary>
        private void CollectPurchaseFeatures(
            RenderingDto[] features) =>

            PurchaseRenderingModels = features?.Select(r => _featureFactory.CreateRenderingModel(r)).ToArray() ??
                                      Array.Empty<RenderingModel>();
        private static void ValidateRedeemFreeCredits(RedeemFreeCreditsResponse response)
        {
            ValidateWheel(response.wheel);
        }
        #endregion
    }
}
