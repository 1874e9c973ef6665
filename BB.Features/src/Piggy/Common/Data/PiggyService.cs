/*
 * Central holder of piggy state. Raw piggy DTOs arrive through the events aggregator or from
 * check-updates responses, and when config allows, they are converted into PiggyInfoModel and
 * stored through the Info setter. The setter raises DataUpdated, schedules a refresh at the
 * earliest timer end, and notifies InfoChanged. Feature DTOs become the purchase FeatureModel,
 * which is added to the featured-system repository and republished as FeatureUpdated when its id
 * changes. IsConfigEnabled, IsNotDisabled and IsAvailable stack config, disabled and locked
 * checks.
 */
namespace BB.Features.Piggy.Common.Data
{
    using System;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using BB.Features.Communication;
    using BB.Features.Communication.User.Model;
    using Communication;
    using Communication.Dto;
    using Core;
    using BB.Utils;
    using FeaturedSystem;
    using FeaturedSystem.Dto;
    using FeaturedSystem.Features;
    using FeaturedSystem.Features.Model;
    using Models.Piggy;
    using Monosyne;
    using MonosyneExt;
    using Utils;
    using XLog;

    internal class PiggyService : IPiggyService, IDisposable, ICheckUpdatesResponseProcessor
    {
        private static readonly Logger Log = LogManager.Default.GetLogger("PiggyService");

        private event Action<PiggyInfoModel> InfoChanged = delegate { };

        private readonly IPiggySettings _settings;
        private readonly IPiggyConverter _piggyConverter;
        private readonly IFeatureFactory _featureFactory;
        private readonly IFeaturedSystemRepository _fsRepository;
        private readonly IPiggyExpirationUpdateObserver _expirationUpdateObserver;
        private readonly Func<ISessionUpdateService> _sessionUpdateServiceFactory;
        private readonly PiggyEventsAggregator _eventsAggregator;

        private PiggyInfoModel _info;
        private FeatureModel _purchaseFeature;

        public PiggyService(IPiggySettings settings, IPiggyConverter piggyConverter, IFeatureFactory featureFactory,
            IFeaturedSystemRepository fsRepository, IPiggyExpirationUpdateObserver expirationUpdateObserver,
            Func<ISessionUpdateService> sessionUpdateServiceFactory, PiggyEventsAggregator eventsAggregator)
        {
            _settings = settings;
            _piggyConverter = piggyConverter;
            _featureFactory = featureFactory;
            _fsRepository = fsRepository;
            _expirationUpdateObserver = expirationUpdateObserver;
            _sessionUpdateServiceFactory = sessionUpdateServiceFactory;
            _eventsAggregator = eventsAggregator;

            _eventsAggregator.NewDataReceived.Subscribe(CollectData);
            _eventsAggregator.NewFeatureReceived.Subscribe(CollectFeature);

            // The Disabled sentinel is the starting value, and WaitForFirstUpdateAsync compares
            // against it by reference to tell whether any data has been stored yet.
            _info = PiggyInfoModel.Disabled;
        }

        /// <inheritdoc />
        public bool IsConfigEnabled => _settings.IsConfigEnabled;

        /// <inheritdoc />
        public bool IsNotDisabled => IsConfigEnabled && _info.Status != PiggyStatus.Disabled;

        /// <inheritdoc />
        public bool IsAvailable => IsNotDisabled && _info.Status != PiggyStatus.Locked;

        /// <inheritdoc />
        public float CreditsDelta { get; set; }

        /// <inheritdoc />
        public PiggyInfoModel Info
        {
            get => _info;
            set
            {
                var oldInfo = _info;
                _info = value;

                // Timers are compared by value but promotions only by Id, so a promotion whose
                // contents change while its id stays the same still counts as equal.
                bool dataEquals = oldInfo.Timers.SequenceEqualBy(_info.Timers, t => t) &&
                                  oldInfo.Promotions.SequenceEqualBy(_info.Promotions, p => p.Id);

                if (oldInfo.Status != _info.Status)
                {
                    Log.Trace($"Piggy is now is {_info.Status} state, reinit is {(dataEquals ? "not " : "")}needed.");
                }

                // The event is raised on every assignment, even an unchanged one, and its flag is
                // true when timers or promotions differ, which matches the "reinit needed" wording
                // in the log.
                _eventsAggregator.DataUpdated.Raise(new PiggyDataUpdateArgs(_info, !dataEquals));

                // Every assignment reschedules the observer, which cancels the refresh it had
                // scheduled before.
                StartExpirationObservation();
                InfoChanged(value);
            }
        }

        /// <inheritdoc />
        public FeatureModel PurchaseFeature
        {
            get => _purchaseFeature;
            private set
            {
                var oldValue = _purchaseFeature;
                _purchaseFeature = value;
                // For the first feature, null?.Id differs from the new id, so FeatureUpdated is
                // raised.
                if (oldValue?.Id != _purchaseFeature.Id)
                {
                    _eventsAggregator.FeatureUpdated.Raise(_purchaseFeature);
                }
            }
        }

        /// <inheritdoc />
        public bool IsEnabledInCity(int cityId)
        {
            return !_settings.DisabledInCities.Contains(cityId);
        }

        /// <inheritdoc />
        public async Task<OperationResult<PiggyInfoModel>> WaitForFirstUpdateAsync(CancellationToken token)
        {
            // Returns at once if data has already been stored; otherwise it waits for the next
            // session update and returns whatever _info holds then, which may still be Disabled if
            // no piggy data came.
            if (!ReferenceEquals(_info, PiggyInfoModel.Disabled))
            {
                return new OperationResult<PiggyInfoModel>(_info);
            }

            await _sessionUpdateServiceFactory().WaitUpdateAsync();
            return new OperationResult<PiggyInfoModel>(_info);
        }

        private void CollectData(PiggyDto dto)
        {
            // With config off, nothing is stored, so _info stays the Disabled sentinel.
            if (!IsConfigEnabled)
            {
                Log.Trace("Piggy is disabled, skipping data collection.");
                return;
            }

            Log.Trace("Collecting piggy data...");
            Info = _piggyConverter.Convert(dto);
        }

        private void CollectFeature(FeatureDto dto)
        {
            var oldFeature = _purchaseFeature;
            if (oldFeature != null && oldFeature.Id != _purchaseFeature?.Id)
            {
                _fsRepository.Expire(oldFeature);
            }

            if (dto != null)
            {
                PurchaseFeature = _featureFactory.Create(dto);
                _fsRepository.Add(_purchaseFeature);
            }
            else
            {
                // A null DTO clears the field directly and bypasses the setter, so no
                // FeatureUpdated event is raised.
                _purchaseFeature = null;
            }
        }

        public void Process(CheckUpdatesResponse response)
        {
            if (!IsConfigEnabled)
            {
                Log.Trace("Piggy is disabled, skipping check updates processing.");
                return;
            }

            Log.Trace("Processing piggy data from check updates...");
            // The check-updates path reuses CollectData, which repeats the config check.
            CollectData(response.city_modules.piggy);
        }

        public void Dispose()
        {
            _eventsAggregator.NewDataReceived.Unsubscribe(CollectData);
            _eventsAggregator.NewFeatureReceived.Unsubscribe(CollectFeature);
        }

        /// <summary>
        /// Init expiration observer.
        /// </summary>
        private void StartExpirationObservation()
        {
            // Collects the top-level timers together with the timers of every promotion.
            var timers = _info.Timers.Concat(_info.Promotions.SelectMany(p => p.Timers)).ToArray();

            // Returning here leaves any previously scheduled refresh in the observer running.
            if (!timers.Any())
            {
                return;
            }

            var now = Time.Now;
            var endProgresses = timers.Select(t => t.EndDate.ToDateTime()).ToArray();

            if (!endProgresses.Any())
            {
                return;
            }

            // The earliest end date wins; for example, with timers ending in 5 minutes and in 2
            // hours, the refresh comes after 5 minutes, and the info stored then schedules the
            // next one.
            var endProgress = endProgresses.Min();
            var timePassed = endProgress - now;
            // Spans of int.MaxValue milliseconds (about 24.8 days) or longer are not scheduled,
            // since Task.Delay does not accept them, and the earlier schedule is left in place.
            if (timePassed.TotalMilliseconds >= int.MaxValue)
            {
                return;
            }

            Log.Trace($"Starting expiration observation for piggy, end time is {endProgress}");
            _expirationUpdateObserver.ObserveExpiration(timePassed);
        }
    }
}
