/*
 * Builds the current set of room mods for the session's city by querying city events, free round
 * rewards, city sale data, active quests and active boosts. Each source is checked on its own and
 * adds its own flag, so several flags can be set at once, and None is returned when no source
 * qualifies. The flags are rebuilt from scratch on each call and nothing is cached between calls.
 */
using System;
using System.Linq;
using BB.Bingo.Common.Session;
using BB.Features.Boosts;
using BB.Features.CityEvents;
using BB.Features.CityFreeRounds;
using BB.Features.Quests;

namespace BB.Bingo.RoomBasis.PreGameRack.Mods.Common
{
    internal class PreGameRackModsProvider : IPreGameRackModsProvider
    {
        private readonly IBingoSession _bingoSession;
        private readonly ICityEventsProvider _cityEventsProvider;
        private readonly Features.City.ICityDataRepository _cityDataRepository;
        private readonly FreeRoundRewardFacade _freeRoundRewardFacade;
        private readonly IBoostsManager _boostsManager;
        private readonly IQuestsRepository _questsRepository;

        public PreGameRackModsProvider(
            IBingoSession bingoSession,
            Func<int, ICityEventsProvider> cityEventsProviderFactory,
            FreeRoundRewardFacade freeRoundRewardFacade,
            IBoostsManager boostsManager, 
            IQuestsRepository questsRepository,
            Features.City.ICityDataRepository cityDataRepository)
        {
            _bingoSession = bingoSession;
            // The events provider is bound to the city id read at construction, while the other
            // checks use the city id read again on each call.
            _cityEventsProvider = cityEventsProviderFactory.Invoke(bingoSession.City.Id);
            _freeRoundRewardFacade = freeRoundRewardFacade;
            _boostsManager = boostsManager;
            _questsRepository = questsRepository;
            _cityDataRepository = cityDataRepository;
        }

        public PreGameRackModFlags GetRoomMods()
        {
            var result = PreGameRackModFlags.None;
            var cityId = _bingoSession.City.Id;

            if (_cityEventsProvider.HasEvents)
            {
                result |= PreGameRackModFlags.RoomEvent;
            }

            if (_cityEventsProvider.HasMegaEvent)
            {
                result |= PreGameRackModFlags.MegaEvent;
            }

            if (_cityEventsProvider.HasFeatureEvents)
            {
                result |= PreGameRackModFlags.RoomFeatureEvent;
            }

            if (_freeRoundRewardFacade.HasFreeRounds(cityId))
            {
                result |= PreGameRackModFlags.FreeRound;
            }

            // Sale needs the city data to be found, and both its CardsSaleAvailable flag and its
            // sale's IsActive to be true.
            if (_cityDataRepository.TryGet(cityId, out var dataModel)
                && dataModel.CardsSaleAvailable && dataModel.CardsSale.IsActive)
            {
                result |= PreGameRackModFlags.Sale;
            }

            if (_questsRepository.GetCityActiveQuests(cityId).Any())
            {
                result |= PreGameRackModFlags.Quest;
            }

            // Only active boosts with AvailableInBcsIndicationArea set count toward the Boost
            // flag.
            if (_boostsManager.GetActiveCityBoosts(cityId, false).Any(b => b.AvailableInBcsIndicationArea))
            {
                result |= PreGameRackModFlags.Boost;
            }

            return result;
        }
    }
}
