/*
 * Answers lock questions for one city from the game session and static data. Bingo-category cities
 * are unlocked only by holding a city ticket. Other categories unlock either by reaching the
 * unlock level or by holding a ticket. Every property reads the session on each access, so the
 * answers follow later changes to it.
 */
using System.Linq;
using BB.Features.City.Models;
using BB.Features.Communication;
using BB.Features.Communication.StaticData;

namespace BB.Features.City.LockInfo
{
    public class CityLockInfo : ICityLockInfo
    {
        private readonly GameSession _session;
        private readonly IStaticDataRepository _staticDataRepository;
        
        public CityLockInfo(CityModel cityModel,GameSession session,IStaticDataRepository staticDataRepository)
        {
            City = cityModel;  
            _session = session;
            _staticDataRepository = staticDataRepository;
        }
        
        /// <summary>
        /// The comparison is inclusive: unlock level 10 at player level 10 counts as unlocked.
        /// </summary>
        public bool IsUnlockedByLevel => City.UnlockLevel <= _session.UserInventory.LevelInfo.Level;
        public int UnlockLevel => City.UnlockLevel;
        
        public bool UnlocksNextCity
        {
            get
            {
                // True when this city is the last unlocked bingo city and is not the final entry
                // of BingoCitySequence. Last() throws if that sequence is empty.
                return _session.GameInfo.LastUnlockedBingoCityId == City.Id &&
                       _staticDataRepository.BingoCitySequence.Last() != City.Id;
            }
        }
        
        public bool Locked
        {
            get
            {
                if (City.Category == CityCategory.Bingo)
                {
                    return LockedByStars();
                }
                
                return LockedByLevel();
            }
        }
        
        public CityModel City { get; }

        private bool LockedByStars()
        {
            return !_session.GameInfo.CityTickets.Contains(City.Id);
        }
        
        private bool LockedByLevel()
        {
            return !IsUnlockedByLevel && !_session.GameInfo.CityTickets.Contains(City.Id);
        }
    }
}
