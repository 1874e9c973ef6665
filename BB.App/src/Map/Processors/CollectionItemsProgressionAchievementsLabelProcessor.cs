/*
 * Maintains the collection-items-progression achievements label for a city on the map. On unlock
 * it attaches a label from the content factory if the city's labels hold none of this view type,
 * and on lock it strips any such label and returns it to the factory. UpdateValue writes the
 * current tier's collected and total counts and then the completed state. For cities with multiple
 * collections it also writes the tier number. The completed state comes through
 * parameters.DataProvider, so a value held by the locked labels manager takes precedence over the
 * city facade. A null label list is treated as having no label.
 */
using BB.App.Map.Assets;
using BB.App.Map.Processors.Models;
using BB.App.Map.Views.Labels;
using BB.Features.City.Models;
using BB.Features.City.Tiers;
using BB.Features.Models.Collections;
using BB.Features.Stars.Models;
using BB.Utils;
using Monosyne.Dev;

namespace BB.App.Map.Processors
{
    internal class CollectionItemsProgressionAchievementsLabelProcessor : IMapCityLabelProcessor
    {
        private readonly IMapContentFactory _contentFactory;

        public CollectionItemsProgressionAchievementsLabelProcessor(IMapContentFactory contentFactory)
        {
            _contentFactory = contentFactory;
        }

        /// <summary>
        /// Attaching only when no label is found keeps one label of this type per city, however
        /// often unlock runs.
        /// </summary>
        public void ProcessUnlock(MapCityProcessorUnlockParams parameters)
        {
            var collectionItemsProgressionAchievementsView = parameters.Labels?.GetFirstOrDefault<ICollectionItemsProgressionAchievementsView>();
            if (collectionItemsProgressionAchievementsView == null)
            {
                Log.Debug("Achievements view not found. Attaching...");
                collectionItemsProgressionAchievementsView = _contentFactory.TakeCollectionItemsProgressionAchievementsLabel();
                parameters.SectionView.AttachLabel(parameters.CityId, collectionItemsProgressionAchievementsView);
            }
        }

        /// <summary>
        /// Locking a city without this label changes nothing. The view leaves the section before
        /// the factory gets it back.
        /// </summary>
        public void ProcessLock(MapCityProcessorLockParams parameters)
        {
            var collectionItemsProgressionAchievementsView = parameters.Labels?.GetFirstOrDefault<ICollectionItemsProgressionAchievementsView>();
            if (collectionItemsProgressionAchievementsView != null)
            {
                Log.Debug("Achievements view found. Stripping...");
                parameters.SectionView.StripLabel(collectionItemsProgressionAchievementsView, parameters.CityId);
                _contentFactory.ReturnLabel(collectionItemsProgressionAchievementsView);
            }
        }

        /// <summary>
        /// Absent label means no writes, so this is a no-op for cities whose label was never
        /// attached.
        /// </summary>
        public void UpdateValue(MapCityProcessorUpdateParams parameters)
        {
            var collectionItemsProgressionAchievementsView = parameters.Labels?.GetFirstOrDefault<ICollectionItemsProgressionAchievementsView>();
            if (collectionItemsProgressionAchievementsView != null)
            {
                var cityFacade = parameters.CityFacade;
                var tiersInfo = cityFacade.TiersInfo;
                var currentTier = tiersInfo.GetCurrentTier();
                var collectionProgressInfo = currentTier.GetCollectionProgress();

                // Counts are written before the completed state, using the current tier's
                // progress, such as 4 collected of 6 total.
                collectionItemsProgressionAchievementsView.SetCollected(collectionProgressInfo.CollectedCount, collectionProgressInfo.TotalCount);
                collectionItemsProgressionAchievementsView.SetCompletedState(parameters.DataProvider.GetData<CityCompletedData>().Value);

                // Single-collection cities skip the tier write, leaving whatever tier the view
                // already shows.
                if (tiersInfo.HasMultipleCollections)
                {
                    Log.Debug("City is of multiple turn in");
                    collectionItemsProgressionAchievementsView.SetTier((CityTier)currentTier.Number);
                }
            }
        }
    }
}
