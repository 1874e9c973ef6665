/*
 * Wraps an IOneReward client for the game. It initializes the client once, refreshes it at most
 * every UpdateInterval unless forced, shows its popup and converts purchase amounts into points or
 * credits. Maintenance is true until initialization succeeds, and again after an update fails with
 * OneRewardException; while it holds, statuses come from settings and most calls do nothing. State
 * changes are marshalled through the thread environment before TierChanged or MaintenanceChanged
 * is raised. Dispose cancels the shared token that every operation links into.
 */
namespace BB.Features.OneReward
{
    using System;
    using System.Globalization;
    using System.Threading;
    using System.Threading.Tasks;
    
    using BB.Features.Communication;

    using Core.Threading;
    using Core.Utils;

    using XLog;

    public class OneRewardService : IOneRewardService, IOneRewardEventDispatcher, IDisposable
    {
        private static readonly Logger Log = LogManager.Default.GetLogger("OneRewardService");

        private readonly OneRewardServiceSettings _settings;
        private readonly IThreadEnvironment _threadEnvironment;
        private readonly IOneReward _oneReward;

        /// <summary>
        /// Allows one initializer at a time; InitializeInternalAsync takes it and releases it.
        /// </summary>
        private readonly SemaphoreSlim _semaphore;
        /// <summary>
        /// Cancelled by Dispose and linked into each public operation's token, so pending work
        /// stops quietly.
        /// </summary>
        private readonly CancellationTokenSource _cancellation;

        private bool _initialized;
        private bool _maintenance;
        /// <summary>
        /// Time of the last successful initialize or update, used to throttle updates that are not
        /// forced.
        /// </summary>
        private DateTime _lastUpdate;
        /// <summary>
        /// Local running total of points: it is reset from the client after each initialize or
        /// update and increased by AddStatusPoints in between.
        /// </summary>
        private long _statusPoints;

        public OneRewardTier Tier { get; private set; }

        /// <summary>
        /// During maintenance the client may not be ready, so the defaults from the server session
        /// are returned instead.
        /// </summary>
        public StatusModel[] Statuses => !Maintenance ? _oneReward.GetStatuses() : _settings.DefaultStatusModels;

        /// <summary>
        /// Non-short-circuit OR over two plain fields, so the result equals ||. It is true before
        /// the first successful initialization whatever _maintenance holds.
        /// </summary>
        public bool Maintenance => !_initialized | _maintenance;

        public event Action<OneRewardTier> TierChanged = delegate { };

        public event Action<bool> MaintenanceChanged = delegate { };

        public event Action StatusPointsAdded = delegate { };

        public OneRewardService(OneRewardServiceSettings settings, IThreadEnvironment threadEnvironment, IOneReward oneReward)
        {
            _settings = settings;
            _threadEnvironment = threadEnvironment;
            _oneReward = oneReward;
            // Subscribed here and removed in Dispose; the handler marshals tier changes through
            // the thread environment.
            _oneReward.StatusChanged += OnStatusChanged;

            _semaphore = new SemaphoreSlim(1);
            _cancellation = new CancellationTokenSource();

            // Starts true; successful initialization clears it, and a failed update can set it
            // again.
            _maintenance = true;
            // Tier from the server session, kept until the client reports a change.
            Tier = _settings.InitialTier;
        }

        /// <summary>
        /// async void, so callers cannot await the forced update that follows.
        /// </summary>
        public async void AddStatusPoints(long amount)
        {
            if (Maintenance)
            {
                return;
            }

            // Points are added locally first so the estimate reflects them before the server
            // confirms. For example, 900 local points plus 200 gives 1100, which the client then
            // maps to a status id.
            _statusPoints += amount;
            var assumedTier = (OneRewardTier)_oneReward.GetStatusIdByStatusPoints(_statusPoints);

            _threadEnvironment.MarshalAsync(() =>
            {
                StatusPointsAdded();

                // Only promotes: an estimate at or below the current tier changes nothing, so a
                // low local estimate never demotes the player.
                if (Tier < assumedTier)
                {
                    OnTierChanged(assumedTier);
                }
            });

            // Forced, so it bypasses the UpdateInterval throttle and afterwards resets the local
            // total from the client.
            await UpdateInternalAsync(_cancellation.Token, true);
        }

        public async Task InitializeAsync(CancellationToken token)
        {
            // Linking with _cancellation lets Dispose abort an initialization the caller is still
            // awaiting.
            using (var linked = CancellationTokenSource.CreateLinkedTokenSource(_cancellation.Token, token))
            {
                await InitializeInternalAsync(linked.Token);
            }
        }

        public async Task UpdateAsync(CancellationToken token)
        {
            // The timeout covers the initialize and update steps together, with UpdateTimeout
            // coming from settings.
            using (var timeout = new CancellationTokenSource(_settings.UpdateTimeout))
            using (var linked = CancellationTokenSource.CreateLinkedTokenSource(_cancellation.Token, timeout.Token, token))
            {
                // Initializes first if needed, because UpdateInternalAsync does nothing until the
                // service is initialized.
                await InitializeInternalAsync(linked.Token);
                await UpdateInternalAsync(linked.Token, false);
            }
        }

        public bool TryExecute(OneRewardMethod method, OneRewardProperty property, string parameter, out object result)
        {
            result = null;
            if (Maintenance)
            {
                return false;
            }

            // Only ExchangeRates is handled; any other method leaves result null and returns
            // false.
            if (method == OneRewardMethod.ExchangeRates)
            {
                // Accepts a comma as the decimal separator: "4,99" becomes "4.99" and parses with
                // the invariant culture to 4.99.
                parameter = parameter.Replace(',', '.');
                if (float.TryParse(parameter, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out var numericAmount))
                {
                    if (property == OneRewardProperty.StatusPoints)
                    {
                        result = _oneReward.GetStatusPointsForAmount(numericAmount);
                    }
                    else if (property == OneRewardProperty.RewardCredits)
                    {
                        // Credits are computed only when a rewards account is attached; otherwise
                        // result stays null and the method returns false.
                        if (_oneReward.TotalRewardsAccountAttached)
                        {
                            result = _oneReward.GetRewardCreditsForAmount(numericAmount);
                        }
                    }
                }
                else
                {
                    Log.Error($"Failed to execute method[{method}] for property[{property}] due to invalid param[{parameter}]");
                }
            }

            // True only when a conversion produced a value.
            return result != null;
        }

        public async Task ShowPopupAsync(CancellationToken token, string deepLink = null, Action popupShowing = null)
        {
            // Checked before any initialization, so during maintenance the popup is not shown and
            // popupShowing is not invoked.
            if (Maintenance)
            {
                return;
            }

            using (var linked = CancellationTokenSource.CreateLinkedTokenSource(_cancellation.Token, token))
            {
                await InitializeInternalAsync(linked.Token);
                await ShowPopupInternalAsync(linked.Token, deepLink, popupShowing);
            }
        }

        public void Dispose()
        {
            // Cancelling _cancellation ends pending linked operations; they return without error
            // because their tokens report cancellation.
            _oneReward.StatusChanged -= OnStatusChanged;
            _cancellation.Cancel();
        }

        private void OnStatusChanged(int previous, int current)
        {
            // The client's status id is cast directly to the tier enum.
            var tier = (OneRewardTier)current;
            _threadEnvironment.MarshalAsync(() => OnTierChanged(tier));
        }

        private void OnTierChanged(OneRewardTier tier)
        {
            // Raises TierChanged only on an actual change, so repeated reports of the same tier
            // stay silent.
            if (Tier != tier)
            {
                Tier = tier;
                TierChanged(Tier);
            }
        }

        private void OnMaintenanceChanged(bool value)
        {
            // Same guard for maintenance; this method is the only path that can set _maintenance
            // back to true.
            if (_maintenance != value)
            {
                _maintenance = value;
                MaintenanceChanged(value);
            }
        }

        private async Task InitializeInternalAsync(CancellationToken token)
        {
            if (token.IsCancellationRequested)
            {
                return;
            }

            // Fast path that skips the semaphore once initialization has succeeded.
            if (_initialized)
            {
                return;
            }

            Log.Info("Initializing...");
            var acquired = false;
            try
            {
                // If WaitAsync is cancelled, the semaphore was not acquired and is not released.
                await _semaphore.WaitAsync(token).ConfigureAwait(false);
                acquired = true;

                // Checked again because another caller may have finished initializing while this
                // one waited on the semaphore.
                if (_initialized || token.IsCancellationRequested)
                {
                    return;
                }

                // The settings object serves as the initialization parameters, supplying the key,
                // URL, session, user and platform.
                await _oneReward.InitializeAsync(_settings, token);

                // A cancellation that arrives after the client finishes still leaves the service
                // uninitialized, so the next call retries.
                if (token.IsCancellationRequested)
                {
                    return;
                }

                // Maintenance becomes false here. MaintenanceChanged(false) is raised directly
                // rather than through OnMaintenanceChanged, because _maintenance is already
                // cleared and the guard there would suppress the event.
                _initialized = true;
                _maintenance = false;
                _lastUpdate = Time.Now;
                _statusPoints = _oneReward.StatusPoints;
                _threadEnvironment.MarshalAsync(() => MaintenanceChanged(false));

                Log.Info("Initialized successfully");
            }
            catch (Exception e)
            {
                // After cancellation any exception is swallowed, including the one WaitAsync
                // throws when cancelled.
                if (token.IsCancellationRequested)
                {
                    return;
                }

                // Client failures are logged and leave the service uninitialized, so Maintenance
                // stays true and a later call retries; other exception types propagate.
                if (e is OneRewardException)
                {
                    Log.Error("Failed to initialize", e);
                    return;
                }

                throw;
            }
            finally
            {
                // Releasing without having acquired would raise the count above one and let two
                // initializers run at once.
                if (acquired)
                {
                    _semaphore.Release();
                }
            }
        }

        private async Task UpdateInternalAsync(CancellationToken token, bool force)
        {
            if (token.IsCancellationRequested)
            {
                return;
            }

            if (!_initialized)
            {
                return;
            }

            // With a 300-second interval, a call made 120 seconds after the last update returns
            // early unless forced.
            if (!force && Time.Now - _lastUpdate < _settings.UpdateInterval)
            {
                return;
            }

            try
            {
                // The continuation may run on any thread, so the maintenance change below is
                // marshalled rather than raised inline.
                await _oneReward.UpdateAsync(token).ConfigureAwait(false);
                _lastUpdate = Time.Now;
                _statusPoints = _oneReward.StatusPoints;
                _threadEnvironment.MarshalAsync(() => OnMaintenanceChanged(false));
            }
            catch (Exception e)
            {
                if (token.IsCancellationRequested)
                {
                    return;
                }

                // A failed update switches to maintenance but keeps _initialized set, so the next
                // successful update clears maintenance without reinitializing.
                if (e is OneRewardException)
                {
                    Log.Error("Failed to update", e);
                    _threadEnvironment.MarshalAsync(() => OnMaintenanceChanged(true));
                    return;
                }

                throw;
            }
        }

        private async Task ShowPopupInternalAsync(CancellationToken token, string deepLink = null, Action popupShowing = null)
        {
            if (token.IsCancellationRequested)
            {
                return;
            }

            if (!_initialized)
            {
                return;
            }

            Log.Info("Showing popup...");
            try
            {
                // Invoked before the client call starts, not once the popup has appeared.
                popupShowing?.Invoke();
                // A null deep link is passed to the client as an empty string.
                await _oneReward.ShowPopupAsync(token, deepLink ?? string.Empty);
            }
            catch (Exception e)
            {
                if (token.IsCancellationRequested)
                {
                    return;
                }

                if (e is OneRewardException)
                {
                    Log.Error("Failed to show OneReward popup properly", e);
                    return;
                }

                throw;
            }
        }
    }
}
