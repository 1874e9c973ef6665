/*
 * Starts map animations for milestone unlocks, city unlocks, collection completion and star
 * progress. Each method builds a MapAnimationContext for one animation type with its parameters
 * and raises ShowAnimation on the event aggregator. It then returns the context's WaitForEnd task,
 * so callers can await the animation's end. Checks on the city come from a facade fetched by id
 * through the factory on each call. When a check fails, the method returns an already completed
 * task and raises nothing.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.App.Map.Events;
using BB.App.Map.Sections;
using BB.Features.City;

namespace BB.App.Map.Processors
{
    public class MapCitiesProgressAnimator : IMapCitiesProgressAnimator
    {
        private readonly MapEventAggregator _eventAggregator;
        private readonly Func<int, ICityFacade> _cityFacadeFactory;

        public MapCitiesProgressAnimator(MapEventAggregator eventAggregator, Func<int, ICityFacade> cityFacadeFactory)
        {
            _eventAggregator = eventAggregator;
            _cityFacadeFactory = cityFacadeFactory;
        }

        public Task ShowMilestoneUnlockedAsync(int milestoneId, int cityId, CancellationToken token)
        {
            var context = MapAnimationContext.Create<MapMilestoneUnlockAnimation, MapMilestoneUnlockAnimation.Parameters>(
                new MapMilestoneUnlockAnimation.Parameters(milestoneId, cityId, token));
            _eventAggregator.ShowAnimation.Raise(context);
            return context.WaitForEnd;
        }

        /// <summary>
        /// Without a previous city there is nothing to animate from, so no event is raised. The
        /// animation runs from the previous city to this one.
        /// </summary>
        public async Task ShowCityUnlockedAsync(int cityId, CancellationToken stopToken)
        {
            if (_cityFacadeFactory(cityId).TryGetPreviousCityId(out var prevCityId))
            {
                var context = MapAnimationContext.Create<CityUnlockLobbyAnimation, CityUnlockLobbyAnimation.Parameters>(
                    new CityUnlockLobbyAnimation.Parameters(prevCityId, cityId, stopToken));
                _eventAggregator.ShowAnimation.Raise(context);
                await context.WaitForEnd;
            }
        }

        /// <summary>
        /// Same previous-city check as ShowCityUnlockedAsync, returning a completed task instead of
        /// awaiting.
        /// </summary>
        public Task ShowCollectionItemsProgressionCityUnlockedAsync(int cityId, CancellationToken stopToken)
        {
            if (!_cityFacadeFactory(cityId).TryGetPreviousCityId(out var prevCityId))
            {
                return Task.CompletedTask;
            }
            var context = MapAnimationContext.Create<CollectionItemsProgressionCityUnlockLobbyAnimation, CollectionItemsProgressionCityUnlockLobbyAnimation.Parameters>(
                new CollectionItemsProgressionCityUnlockLobbyAnimation.Parameters(prevCityId, cityId, stopToken));
            _eventAggregator.ShowAnimation.Raise(context);
            return context.WaitForEnd;
        }

        /// <summary>
        /// Runs only when the given city's current tier reports its collection as completed;
        /// otherwise it returns immediately.
        /// </summary>
        public Task ShowCollectionItemsProgressionCityCompletedAsync(int previousCityId, CancellationToken stopToken)
        {
            if (!_cityFacadeFactory(previousCityId).TiersInfo.GetCurrentTier().GetCollectionProgress().IsCompleted)
            {
                return Task.CompletedTask;
            }
            var context = MapAnimationContext.Create<CollectionItemsProgressionCityCompleteAnimation, CollectionItemsProgressionCityCompleteAnimation.Parameters>(
                new CollectionItemsProgressionCityCompleteAnimation.Parameters(previousCityId, stopToken));
            _eventAggregator.ShowAnimation.Raise(context);
            return context.WaitForEnd;
        }

        public Task ShowStarsProgressAsync(int cityId, long starsEarned, CancellationToken stopToken)
        {
            var cityFacade = _cityFacadeFactory(cityId);

            // Both conditions are required: the city must support stars and be a bingo map city.
            if (!cityFacade.SupportsStars || !cityFacade.City.IsBingoMapCity)
            {
                return Task.CompletedTask;
            }

            var starsProgressInfo = cityFacade.GetStarsProgressInfo();
            // Start point is the star count before this earning, clamped at zero: with 7 stars and
            // 3 earned, it starts at 4; with 2 earned out of 10 claimed, it starts at 0.
            var stars = (int)Math.Max(0, starsProgressInfo.Stars - starsEarned);
            // End point is capped at the last milestone: with 7 stars and LastMilestone 5, it ends
            // at 5.
            var milestoneStarCount = (int)Math.Min(starsProgressInfo.Stars, starsProgressInfo.LastMilestone);

            // Animates only when the start is below the end. With 7 stars, 3 earned and
            // LastMilestone 5, it runs 4 to 5. With nothing earned, the start of 7 is not below 5,
            // so nothing is shown.
            if (stars < milestoneStarCount)
            {
                var context = MapAnimationContext.Create<StarsProgressLobbyAnimation, StarsProgressLobbyAnimation.Parameters>(
                    new StarsProgressLobbyAnimation.Parameters(cityId, stars, milestoneStarCount, starsProgressInfo, stopToken));

                _eventAggregator.ShowAnimation.Raise(context);

                return context.WaitForEnd;
            }

            return Task.CompletedTask;
        }
    }
}
