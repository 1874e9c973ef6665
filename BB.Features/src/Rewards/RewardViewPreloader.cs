/*
 * Preloads style UI resources for rewards before their views are shown. A reward is preloaded only
 * when IsStyleUi holds for it and preloading is enabled in settings. Every other reward counts as
 * successfully preloaded.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.Models.Rewards;
using BB.Features.StyleUi;
using BB.Features.StyleUi.Common.Settings;
using BB.Utils;
using Core;

namespace BB.Features.Rewards
{
    public class RewardViewPreloader : IRewardViewPreloader
    {
        private readonly IStyleUiPreloader _styleUiPreloader;
        private readonly IStyleUiPreloadingSettings _styleUiPreloadingSettings;

        public RewardViewPreloader(IStyleUiPreloader styleUiPreloader, IStyleUiPreloadingSettings styleUiPreloadingSettings)
        {
            _styleUiPreloader = styleUiPreloader;
            _styleUiPreloadingSettings = styleUiPreloadingSettings;
        }

        public async Task<OperationResult<bool>> PreloadAsync(RewardModel reward, CancellationToken token)
        {
            if (reward.IsStyleUi() && _styleUiPreloadingSettings.IsPreloadingEnabled)
            {
                // The preloader's bool becomes the result, so a false from it reports a failed
                // preload for this reward.
                return new OperationResult<bool>(
                    await _styleUiPreloader.PreloadAsync(reward.Options.StyleUi, false, token));
            }

            return new OperationResult<bool>(true);
        }


        /// <summary>
        /// Starts all preloads at once and awaits them together. The result is true only if every
        /// individual result completed with true, and an empty array yields true, since All over no
        /// elements is true.
        /// </summary>
        public async Task<OperationResult<bool>> PreloadManyAsync(RewardModel[] rewards, CancellationToken token)
        {
            return new OperationResult<bool>(
                (await Task.WhenAll(rewards.Select(r => PreloadAsync(r, token)))).All(r =>
                    r.IsCompletedAndResultTrue()));
        }
    }
}
