/*
 * Plays progress animations for one city: unlock, stars, milestone and the collection-items
 * progression steps.
 */
using System.Threading;
using System.Threading.Tasks;

namespace BB.App.Map.Processors
{
    public interface IMapCitiesProgressAnimator
    {
        Task ShowCityUnlockedAsync(int cityId, CancellationToken stopToken);

        Task ShowCollectionItemsProgressionCityUnlockedAsync(int cityId, CancellationToken stopToken);

        Task ShowStarsProgressAsync(int cityId, long stars, CancellationToken stopToken);

        /// <summary>
        /// Takes both a milestone id and the city it belongs to; its token is named token, not
        /// stopToken.
        /// </summary>
        Task ShowMilestoneUnlockedAsync(int milestoneId, int cityId, CancellationToken token);

        Task ShowCollectionItemsProgressionCityCompletedAsync(int cityId, CancellationToken stopToken);
    }
}
