/*
 * Answers player progression questions by combining session game info with the static city
 * sequence, the island list and milestone state. City locks depend on held tickets, and island
 * locks depend on the state of the island's milestone. Last-city checks compare against the
 * session's last unlocked or last played city.
 */
using System.Linq;
using BB.Features.Communication;
using BB.Features.Communication.StaticData;
using BB.Features.Facelift.World.Islands.Common;
using BB.Features.MapMilestones;
using BB.Features.MapMilestones.Models;

namespace BB.Features.Facelift.World.Player
{
    class PlayerProgressionFacade : IPlayerProgressionFacade
    {
        private readonly GameSession _session;
        private readonly IStaticDataRepository _staticDataRepository;
        private readonly IIslandRepository _islandRepository;
        private readonly IMapMilestoneDataProvider _mapMilestoneDataProvider;

        public PlayerProgressionFacade(GameSession session, 
                                       IStaticDataRepository staticDataRepository,
                                       IIslandRepository islandRepository,
                                       IMapMilestoneDataProvider mapMilestoneDataProvider)
        {
            _session = session;
            _staticDataRepository = staticDataRepository;
            _islandRepository = islandRepository;
            _mapMilestoneDataProvider = mapMilestoneDataProvider;
        }

        public int LastUnlockedCityId => _session.GameInfo.LastUnlockedBingoCityId;

        public int GetStarsAmount(int cityId) 
        {
            // Cities with no recorded progress report 0 stars.
            return _session.GameInfo.StarsProgress.TryGetValue(cityId, out var progress) ? (int)progress.StarsAmount : 0;
        }

        public bool IsCityLocked(int cityId) 
        {
            // A city counts as unlocked only when its id is among the session's city tickets.
            return !_session.GameInfo.CityTickets.Contains(cityId);
        }

        public bool IsIslandLocked(int islandIndex)
        {
            // Indexes the island list directly, so the repository must already be initialized and
            // the index in range.
            var island = _islandRepository.GetIslands()[islandIndex];
            return _mapMilestoneDataProvider.GetData(island.MilestoneId).State == MapMilestoneState.Locked;
        }

        public bool IsLastProgressionCity(int cityId)
        {
            var gameInfo = _session.GameInfo;
            var lastPlayedCity = gameInfo.LastPlayedBingoCityId;
            
            // A positive last-played city takes priority, but only for cities in the sequence;
            // otherwise the last unlocked city decides.
            if(lastPlayedCity > 0 && _staticDataRepository.BingoCitySequence.Contains(cityId))
            {
                return lastPlayedCity == cityId;
            }
            else
            {
                return gameInfo.LastUnlockedBingoCityId == cityId;
            }
        }
        
        public bool IsLastUnlockedCity(int cityId) 
        {
            return LastUnlockedCityId == cityId;
        }

        public bool WillUnlockNextCity(int cityId) 
        {
            var isLastUnlocked = _session.GameInfo.LastUnlockedBingoCityId == cityId;
            // With the sequence [1,2,3] and last unlocked city 2, the result is true for 2, while
            // city 3 returns false as the end of the sequence.
            var isNotEndOfTheSequence = _staticDataRepository.BingoCitySequence.Last() != cityId;
            
            return isLastUnlocked && isNotEndOfTheSequence;
        }
    }
}
