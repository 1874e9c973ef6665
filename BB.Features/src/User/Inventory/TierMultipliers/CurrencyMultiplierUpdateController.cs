/*
 * Refreshes tier multipliers whenever the one-reward service reports a tier change, listening only
 * between OnStart and OnStop. Each change starts an update that is not awaited by the event source
 * and that gets the controller's view context and stop token.
 */
using System;
using BB.Controllers;
using BB.Features.OneReward;
using XLog;

namespace BB.Features.User.Inventory.TierMultipliers
{
    public class CurrencyMultiplierUpdateController : ControllerBase
    {
        private static readonly Logger Log = LogManager.Default.GetLogger(nameof(CurrencyMultiplierUpdateController));

        private readonly ICurrencyMultiplierService _currencyMultiplierService;
        private readonly IOneRewardService _oneRewardService;

        public CurrencyMultiplierUpdateController(ICurrencyMultiplierService currencyMultiplierService,
            IOneRewardService oneRewardService)
        {
            _currencyMultiplierService = currencyMultiplierService;
            _oneRewardService = oneRewardService;
        }

        protected override void OnInitialize()
        {
        }

        protected override void OnStart()
        {
            // Subscribing here and unsubscribing in OnStop keep the handler attached only while
            // the controller runs.
            _oneRewardService.TierChanged += OnTierChanged;
        }

        protected override void OnStop()
        {
            _oneRewardService.TierChanged -= OnTierChanged;
        }

        protected override void OnDispose()
        {
        }

        /// <summary>
        /// Declared async void because it is an event handler. Nothing awaits it, so all exceptions
        /// have to be caught here: cancellation is swallowed silently and other failures are
        /// logged.
        /// </summary>
        private async void OnTierChanged(OneRewardTier tier)
        {
            Log.Info($"One Reward tier changed. Updating multipliers info");
            try
            {
                await _currencyMultiplierService.UpdateTierMultipliersAsync(ViewContext, StopToken);
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception e)
            {
                Log.Error("Failed to update multipliers info", e);
            }
        }
    }
}
