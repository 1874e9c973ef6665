/*
 * Builds promo badge views by handing an ordered list of candidate asset paths, highest priority
 * first, to a prioritized optional resource command with default download settings. Round badges
 * offer the promo's own asset, then the active skin module's promo asset if there is one, then the
 * default rank panel badge. Pre-round badges offer the promo's own asset, then the default
 * pre-round badge.
 */
using BB.Bingo.Common.Commands;
using BB.Features.Resources.Remote.Models;
using Core;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Packages;

namespace BB.Bingo.RoomModules.RoundEvents.Promo.Common
{
    internal class PromoBadgeViewFactory : IPromoBadgeViewFactory
    {
        private readonly ICreatePriorityOptionalResourceCommand _createPriorityOptionalResourceResourceCommand;
        private readonly IPromoBadgePathResolver _promoBadgeTimerPathResolver;
        
        public PromoBadgeViewFactory
        (
            ICreatePriorityOptionalResourceCommand createPriorityOptionalResourceResourceCommand,
            IPromoBadgePathResolver promoBadgeTimerPathResolver
        ) 
        {
            _createPriorityOptionalResourceResourceCommand = createPriorityOptionalResourceResourceCommand;
            _promoBadgeTimerPathResolver = promoBadgeTimerPathResolver;
        }
        
        public Task<OperationResult<IContentPromoBadgeView>> CreateRoundPromoBadgeViewAsync(string assetName, CancellationToken token)
        {
            var prioritizedPromoTimerBadgePaths = GetRoundPromoTimerPathsByPriority(assetName);
            return CreatePriorityOptionalResourceAsync(prioritizedPromoTimerBadgePaths, token);
        }

        public Task<OperationResult<IContentPromoBadgeView>> CreatePreRoundPromoBadgeViewAsync(string assetName, CancellationToken token)
        {
            var prioritizedPromoTimerBadgePaths = GetPreRoundPromoTimerPathsByPriority(assetName);
            return CreatePriorityOptionalResourceAsync(prioritizedPromoTimerBadgePaths, token);
        }

        /// <summary>
        /// This is an iterator, so the resolver calls run only when the command enumerates the
        /// sequence, and again on every enumeration. For asset name "spring" with an active skin
        /// module, it yields the spring round badge path, the skin's promo path, then the default.
        /// With no active skin module, it yields only the first and the last.
        /// </summary>
        private IEnumerable<string> GetRoundPromoTimerPathsByPriority(string assetName)
        {
            // this path has the highest priority
            yield return _promoBadgeTimerPathResolver.ResolveRoundPromoBadgeViewPath(assetName);
            
            if (_promoBadgeTimerPathResolver.TryResolveByActiveModulePath(out var path))
            {
                yield return path;
            }

            yield return PackageList.DefaultRankPanelPromoBadgePath;
        }
        
        private IEnumerable<string> GetPreRoundPromoTimerPathsByPriority(string assetName)
        {
            // this path has the highest priority
            yield return _promoBadgeTimerPathResolver.ResolvePreRoundPromoBadgeViewPath(assetName);
            
            yield return PackageList.DefaultPreRoundPromoBadgePath;
        }

        /// <summary>
        /// The cancellation token is passed straight to the command, and its result, including the
        /// cancelled state, is returned unchanged.
        /// </summary>
        private Task<OperationResult<IContentPromoBadgeView>> CreatePriorityOptionalResourceAsync(IEnumerable<string> paths, CancellationToken token)
        {
            return _createPriorityOptionalResourceResourceCommand.ExecuteAsync<IContentPromoBadgeView>(paths, DownloadSettings.Default, token);
        }
    }
}
