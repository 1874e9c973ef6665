/*
 * Keeps a city's achievements-with-stars label attached while the city is unlocked and fills it
 * with progress. Unlock and lock attach or strip the label through the content factory, in the
 * same way as the other city label processors. UpdateValue takes collected counts and the tier
 * number from the city's current tier. It reads the completed flag, star count and key visibility
 * through parameters.DataProvider. Unlike the plain achievements processor, it applies no
 * decoration.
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
    public class AchievementsWithStarsLabelProcessor : IMapCityLabelProcessor
    {
        private readonly IMapContentFactory _contentFactory;

        public AchievementsWithStarsLabelProcessor(IMapContentFactory contentFactory)
        {
            _contentFactory = contentFactory;
        }

        /// <summary>
        /// Attaches a fresh label only when the city has none of this view type.
        /// </summary>
        public void ProcessUnlock(MapCityProcessorUnlockParams parameters)
        {
            var starsView = parameters.Labels?.GetFirstOrDefault<IAchievementsWithStarsView>();
            if (starsView == null)
            {
                Log.Debug("Stars view not found. Attaching...");
                starsView = _contentFactory.TakeAchievementsWithStarsLabel();
                parameters.SectionView.AttachLabel(parameters.CityId, starsView);
            }
        }

        /// <summary>
        /// No effect when the label is missing. Stripping precedes returning the view to the
        /// factory.
        /// </summary>
        public void ProcessLock(MapCityProcessorLockParams parameters)
        {
            var starsView = parameters.Labels?.GetFirstOrDefault<IAchievementsWithStarsView>();
            if (starsView != null)
            {
                Log.Debug("Stars view found. Stripping");
                parameters.SectionView.StripLabel(starsView, parameters.CityId);
                _contentFactory.ReturnLabel(starsView);
            }
        }

        /// <summary>
        /// Nothing is written when the label is absent, so a locked city's label stays untouched.
        /// </summary>
        public void UpdateValue(MapCityProcessorUpdateParams parameters)
        {
            var starsView = parameters.Labels?.GetFirstOrDefault<IAchievementsWithStarsView>();
            if (starsView != null)
            {
                var cityFacade = parameters.CityFacade;
                var tiersInfo = cityFacade.TiersInfo;
                var currentTier = tiersInfo.GetCurrentTier();
                var collectionProgressInfo = currentTier.GetCollectionProgress();

                // The data provider returns a value held by the locked labels manager for this
                // city before any live value from the city facade. A held-back completed flag
                // therefore wins over the city's current state.
                starsView.Completed = parameters.DataProvider.GetData<CityCompletedData>().Value;
                starsView.SetCollected(collectionProgressInfo.CollectedCount, collectionProgressInfo.TotalCount);

                // Only cities with multiple collections get a tier written; the view keeps its
                // previous tier otherwise.
                if (tiersInfo.HasMultipleCollections)
                {
                    Log.Debug("City is of multiple turn in");
                    starsView.SetTier((CityTier)currentTier.Number);
                }

                // Stars and key visibility use the same data provider lookup, so they can also
                // show held-back values rather than live ones.
                starsView.SetStars(parameters.DataProvider.GetData<StarsData>().Value);
                starsView.UnlockKeyVisible = parameters.DataProvider.GetData<KeyData>().Value;
            }
        }
    }
}
