/*
 * Plays the completion animation of a city's collection-items progression label. It looks up the
 * city's map section, reaches the label through a CityViewFacade and hands back the label's own
 * task, so awaiting AnimateAsync waits for the label animation.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.App.Map.Views;
using XLog;

namespace BB.App.Map.Sections
{
    public class CollectionItemsProgressionCityCompleteAnimation : IMapAnimation<CollectionItemsProgressionCityCompleteAnimation.Parameters>
    {
        public static readonly Logger                Log = LogManager.Default.GetLogger(nameof(CollectionItemsProgressionCityCompleteAnimation));
        
        public class Parameters
        {
            public readonly int                 CityId;
            public readonly CancellationToken   Token;

            public Parameters(int cityId, CancellationToken token)
            {
                CityId       = cityId;
                Token        = token;
            }
        }

        private readonly Parameters                 _parameters;
        private readonly IMapSectionsManager        _mapSectionsManager;

        public CollectionItemsProgressionCityCompleteAnimation(Parameters parameters,
                                                               IMapSectionsManager mapSectionsManager)
        {
            _mapSectionsManager = mapSectionsManager;
            _parameters = parameters;
        }
        
        public Task AnimateAsync(IMapView mapView)
        {
            // A missing section is logged, and an already completed task is returned so callers
            // can still await the result.
            if ( !_mapSectionsManager.TryGetMapSectionViewByCityId(_parameters.CityId, out var mapSectionView) )
            {
                Log.Warn("Failed to animate, map section is not available");
                return Task.CompletedTask;
            }

            var cityViewFcade = new CityViewFacade(mapSectionView, _parameters.CityId);
            var label = cityViewFcade.GetLabelForCity<Views.Labels.ICollectionItemsProgressionAchievementsView>();
            // The label's task is returned directly rather than awaited, so cancellation through
            // the token and any exceptions surface to the caller's await.
            return label.ShowCompleteAnimationAsync(_parameters.Token);
        }
        
        /// <summary>
        /// Nothing is created or attached by this animation, so there is nothing to release.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
