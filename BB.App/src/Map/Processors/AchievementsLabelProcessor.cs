/*
 * Keeps a city's achievements label on the map in step with the city's lock state and tier
 * progress. Unlocking attaches a label taken from the content factory when the city has none, and
 * locking strips the label and hands it back to the factory. Updating writes the current tier's
 * collected and total counts, writes the tier number for cities with multiple collections, and
 * then applies the map city banner decoration. Each method looks the label up by view type in
 * parameters.Labels, so a null label list is handled the same as a missing label.
 */
using BB.App.Map.Assets;
using BB.App.Map.Processors.Models;
using BB.App.Map.Views.Labels;
using BB.Features.City.Models;
using BB.Features.City.Tiers;
using BB.Features.Decoration;
using BB.Features.Models.Collections;
using BB.Utils;
using Monosyne.Dev;

namespace BB.App.Map.Processors
{
    public class AchievementsLabelProcessor : IMapCityLabelProcessor
    {
        private readonly IMapContentFactory _contentFactory;
        private readonly IViewDecorator _viewDecorator;

        public AchievementsLabelProcessor(IMapContentFactory contentFactory, IViewDecorator viewDecorator)
        {
            _contentFactory = contentFactory;
            _viewDecorator = viewDecorator;
        }

        /// <summary>
        /// A label is attached only when none is found, so repeated unlock calls for the same city
        /// do not stack a second achievements label.
        /// </summary>
        public void ProcessUnlock(MapCityProcessorUnlockParams parameters)
        {
            var achievementsView = parameters.Labels?.GetFirstOrDefault<IAchievementsView>();
            if (achievementsView == null)
            {
                Log.Debug("Achievements view not found. Attaching...");
                achievementsView = _contentFactory.TakeAchievementsLabel();
                parameters.SectionView.AttachLabel(parameters.CityId, achievementsView);
            }
        }

        /// <summary>
        /// Does nothing when no achievements label is attached. The view is detached from the
        /// section before it goes back to the content factory.
        /// </summary>
        public void ProcessLock(MapCityProcessorLockParams parameters)
        {
            var achievementsView = parameters.Labels?.GetFirstOrDefault<IAchievementsView>();
            if (achievementsView != null)
            {
                Log.Debug("Achievements view found. Stripping...");
                parameters.SectionView.StripLabel(achievementsView, parameters.CityId);
                _contentFactory.ReturnLabel(achievementsView);
            }
        }

        /// <summary>
        /// Does nothing when the label is absent. Counts come from the current tier only, for
        /// example 3 of 10 items in tier 2.
        /// </summary>
        public void UpdateValue(MapCityProcessorUpdateParams parameters)
        {
            var achievementsView = parameters.Labels?.GetFirstOrDefault<IAchievementsView>();
            if (achievementsView != null)
            {
                var cityFacade = parameters.CityFacade;
                var tiersInfo = cityFacade.TiersInfo;
                var currentTier = tiersInfo.GetCurrentTier();
                var collectionProgressInfo = currentTier.GetCollectionProgress();

                achievementsView.SetCollected(collectionProgressInfo.CollectedCount, collectionProgressInfo.TotalCount);

                // The tier is written only for cities with multiple collections; for other cities
                // the view's tier is not touched here.
                if (tiersInfo.HasMultipleCollections)
                {
                    Log.Debug("City is of multiple turn in");
                    // The tier's Number is cast straight to CityTier, so Number 2 becomes
                    // (CityTier)2.
                    achievementsView.SetTier((CityTier)currentTier.Number);
                }

                // Decoration runs after the values are written, on every update where the label
                // exists.
                _viewDecorator.Decorate(achievementsView, DecorationPlace.MapCityBanner);
            }
        }
    }
}
