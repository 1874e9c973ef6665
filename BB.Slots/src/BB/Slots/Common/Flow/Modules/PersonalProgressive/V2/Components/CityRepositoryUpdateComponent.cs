/*
 * Passes city collection coin rewards on to the levels of the city the slot belongs to. On start
 * it subscribes to the collection progress repository, but only when the slot uses the version 2
 * UI. On stop it unsubscribes without checking that condition.
 */
using BB.Features.City;
using BB.Features.City.Models;
using BB.Slots.Common.Data;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.V2.Services;
using BB.Slots.Common.Info;
using BB.Slots.Common.Ui;

namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.V2.Components
{
    internal class CityRepositoryUpdateComponent : FrameworkSlotComponentBase
    {
        private readonly ISlotFeaturesProvider                       _slotFeaturesProvider;
        private readonly ICityCollectionProgressDataRepository       _collectionProgressDataRepository;
        private readonly ISlotInfoProvider                           _slotInfoProvider;
        private readonly ICitiesRepository                           _citiesRepository;
        public CityRepositoryUpdateComponent(
            ISlotFeaturesProvider                       slotFeaturesProvider,
            ICityCollectionProgressDataRepository       collectionProgressDataRepository,
            ISlotInfoProvider                           slotInfoProvider,
            ICitiesRepository                           citiesRepository)
        {
            _slotFeaturesProvider                                 = slotFeaturesProvider;
            _collectionProgressDataRepository                     = collectionProgressDataRepository;
            _slotInfoProvider                                     = slotInfoProvider;
            _citiesRepository                                     = citiesRepository;
        }

        protected override void OnStart()
        {
            if (_slotFeaturesProvider.UiType == SlotUiType.Version2)
            {
                _collectionProgressDataRepository.CityCollectionProgressUpdated += OnCityCollectionProgressUpdated;
            }
        }
        protected override void OnStop()
        {
            _collectionProgressDataRepository.CityCollectionProgressUpdated -= OnCityCollectionProgressUpdated;
        }

        /// <summary>
        /// The city is looked up by the slot's city id on every update. If no city is found, the
        /// reward is not passed anywhere.
        /// </summary>
        private void OnCityCollectionProgressUpdated(int reward)
        {
            var city = _citiesRepository.Get(_slotInfoProvider.CityId);

            if (city != null)
            {
                // Every level of the city receives the same reward amount.
                foreach (var cityLevel in city.CityLevels)
                {
                    cityLevel.HandleCoinsReward(reward);
                }
            }
        }
    }
}
