/*
 * Builds the featured-dock tab tooltips from resources found through the gradual unlock path
 * resolver. The unlocked-tab tooltip is passed on as the resource command returns it. The
 * locked-tab tooltip is built only for features backed by a city-based unlock model. It is then
 * given the title path of the city stored on that model. Callers get a result with no tooltip when
 * the model is missing or loading is cancelled.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Features.GradualUnlock.FeaturedDocks.Views;
using BB.Features.GradualUnlock.Infrastructure;
using BB.Features.GradualUnlock.Model;
using BB.Features.MapMilestones;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Utils;
using Core;

namespace BB.Features.GradualUnlock.FeaturedDocks
{
    internal class GradualUnlockFeaturedDocksTooltipsFactory : IGradualUnlockFeaturedDocksTooltipsFactory
    {
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IGradualUnlockPathResolver _pathResolver;
        private readonly IGradualUnlockRepository _gradualUnlockRepository;
        private readonly IMapMilestoneResourcesPathResolver _mapMilestoneResourcesPathResolver;

        public GradualUnlockFeaturedDocksTooltipsFactory(ICreateResourceCommand createResourceCommand,
            IGradualUnlockPathResolver pathResolver, IGradualUnlockRepository gradualUnlockRepository,
            IMapMilestoneResourcesPathResolver mapMilestoneResourcesPathResolver)
        {
            _createResourceCommand = createResourceCommand;
            _pathResolver = pathResolver;
            _gradualUnlockRepository = gradualUnlockRepository;
            _mapMilestoneResourcesPathResolver = mapMilestoneResourcesPathResolver;
        }

        public Task<OperationResult<ITabUnlockedTooltip>> CreateTabUnlockedTooltipAsync(CancellationToken token)
        {
            return _createResourceCommand.ExecuteAsync<ITabUnlockedTooltip>(
                _pathResolver.GetFeaturedDockTabUnlockedTooltipPath(), DownloadSettings.Default, token);
        }

        public async Task<OperationResult<ITabLockedTooltip>> CreateTabLockedTooltipAsync(
            GradualUnlockFeature feature, CancellationToken token)
        {
            // Features without a GradualUnlockAtCityModel get a result with no tooltip, and
            // nothing is loaded.
            if (!_gradualUnlockRepository.TryGet<GradualUnlockAtCityModel>(feature, out var model))
            {
                return new OperationResult<ITabLockedTooltip>();
            }

            var result = await _createResourceCommand.ExecuteAsync<ITabLockedTooltip>(
                _pathResolver.GetFeaturedDockTabLockedTooltipPath(), DownloadSettings.Default, token);

            // Checks the caller's token as well as the result, since cancellation may be requested
            // after loading finished. The loaded tooltip is then released through
            // DisposeIfCompleted.
            if (result.IsCancelled || token.IsCancellationRequested)
            {
                result.DisposeIfCompleted();
                return new OperationResult<ITabLockedTooltip>();
            }

            var tooltip = result.Result;
            // The city comes from the model's UnlockAtCity, so the tooltip shows the title of the
            // city set as the feature's unlock point.
            tooltip.CityTitlePath = _mapMilestoneResourcesPathResolver.GetBingoCityTitlePath(model.UnlockAtCity);

            return new OperationResult<ITabLockedTooltip>(tooltip);
        }
    }
}
