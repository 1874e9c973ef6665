/*
 * Bridges reward tier changes into piggy. On each TierChanged from the one-reward service it
 * raises PrsTierChanged and then requests a silent piggy data refresh bound to the lifetime token.
 * Dispose unsubscribes from the tier event and cancels any refresh still in progress.
 */
namespace BB.Features.Piggy.Common.Data
{
    using System;
    using System.Threading;
    using OneReward;
    using Piggy.Common.Communication;

    internal class PiggyPrsStatusService : IPiggyPrsStatusService, IDisposable
    {
        /// <summary>
        /// Starts with an empty handler, so Invoke works without a null check even when nothing has
        /// subscribed.
        /// </summary>
        public event Action PrsTierChanged = () => { };

        private readonly IOneRewardService _oneRewardService;
        private readonly IGetPiggyDataCommand _getPiggyDataCommand;
        private readonly CancellationTokenSource _lifetimeTokenSource;


        public PiggyPrsStatusService(IOneRewardService oneRewardService, IGetPiggyDataCommand getPiggyDataCommand)
        {
            _oneRewardService = oneRewardService;
            _getPiggyDataCommand = getPiggyDataCommand;

            _oneRewardService.TierChanged += OneRewardServiceOnTierChanged;
            _lifetimeTokenSource = new CancellationTokenSource();
        }

        private async void OneRewardServiceOnTierChanged(OneRewardTier tier)
        {
            // Listeners are notified before the refresh starts, so at that moment they still see
            // the old piggy data.
            PrsTierChanged.Invoke();
            await _getPiggyDataCommand.ExecuteSilentAsync(_lifetimeTokenSource.Token);
        }

        /// <inheritdoc />
        public void Dispose()
        {
            _oneRewardService.TierChanged -= OneRewardServiceOnTierChanged;
            _lifetimeTokenSource.Cancel();
        }
    }
}
