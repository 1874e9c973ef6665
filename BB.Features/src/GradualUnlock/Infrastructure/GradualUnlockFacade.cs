/*
 * Exposes read-only checks over the repository for other features. It answers whether a feature
 * was delivered at all, whether a city category's rooms are still locked, and whether any feature
 * being unlocked was opened from the unlock popup.
 */
using System;
using System.Linq;
using BB.Features.City.Models;
using BB.Features.GradualUnlock.Model;

namespace BB.Features.GradualUnlock.Infrastructure
{
    public class GradualUnlockFacade : IGradualUnlockFacade
    {
        private readonly IGradualUnlockRepository _repository;

        public GradualUnlockFacade(IGradualUnlockRepository repository)
        {
            _repository = repository;
        }

        public bool IsFeatureEligible(GradualUnlockFeature feature)
        {
            return _repository.Contains(feature);
        }

        public bool AreRoomsLocked(CityCategory category)
        {
            var feature = ResolveFeature(category);
            // Categories without a mapping resolve to Undefined. The collector never stores
            // Undefined, so for models it stored such categories report not locked.
            return _repository.TryGet(feature, out var model) && model.State == GradualUnlockState.Locked;
        }

        public bool HasAnyOpenedFromUnlockedPopup()
        {
            // True only while a flagged model is still Unlocking, the state
            // HandleFeaturesUnlockedCommand sets before it shows popups.
            return _repository.List<GradualUnlockModel>().Any(model => model.WasOpenedFromUnlockedPopup && model.State == GradualUnlockState.Unlocking);
        }

        private static GradualUnlockFeature ResolveFeature(CityCategory category)
        {
            switch (category)
            {
                case CityCategory.Special:
                    return GradualUnlockFeature.BonusRooms;

                case CityCategory.Seasonal:
                    return GradualUnlockFeature.SeasonalRooms;

                case CityCategory.Undefined:
                default:
                    return GradualUnlockFeature.Undefined;
            }
        }
    }
}
