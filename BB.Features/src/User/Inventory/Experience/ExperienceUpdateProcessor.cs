/*
 * Applies experience changes to the session inventory and moves the player's level to match.
 * Process first refreshes the custom level table, then turns the header's experience total into a
 * delta net of experience rewards; Give applies a delta directly. Both paths count the levels
 * crossed before updating experience, then call SetLevel, which grants city-ticket rewards for
 * each level gained and raises LevelChanged.
 */
using System;
using System.Linq;
using BB.Features.Communication;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.Communication.User.Model;
using BB.Features.Models.Rewards;
using BB.Features.Rewards;
using BB.Features.User.Inventory.CityTicket;
using BB.Features.User.Inventory.Levels;
using BB.Features.User.Models;

namespace BB.Features.User.Inventory.Experience
{
    public class ExperienceUpdateProcessor : ICheckUpdatesResponseProcessor, IExperienceEventDispatcher, IExperienceEventProducer
    {
        private readonly GameSession _session;

        private readonly ILevelInfoRepository _levelInfoRepository;
        private readonly ILevelInfoUpdateFacade _levelInfoFacade;
        private readonly IRequestCollector<RewardDto> _rewardsCollector;
        private readonly IRewardsRepository _rewardsRepository;
        private readonly ICityTicketCreator _cityTicketCreator;
        
        /// <summary>
        /// Arguments are the new experience total, then the previous one.
        /// </summary>
        public event Action<long, long> ExperienceChanged = (a, b) => { };
        public event Action<LevelInfoModel> LevelChanged = a => { };

        public ExperienceUpdateProcessor(
            GameSession session,
            IRewardsRepository rewardsRepository,
            ILevelInfoRepository levelInfoRepository,
            ICityTicketCreator cityTicketCreator,
            ILevelInfoUpdateFacade levelInfoFacade,
            IRequestCollector<RewardDto> rewardsCollector)
        {
            _session = session;
            _rewardsRepository = rewardsRepository;
            _levelInfoRepository = levelInfoRepository;
            _levelInfoFacade = levelInfoFacade;
            _rewardsCollector = rewardsCollector;
            _cityTicketCreator = cityTicketCreator;
        }


        public void Give(long amount)
        {
            var userInventory = _session.UserInventory;
            OnExperienceChanged(userInventory, amount);
        }

        public void Process(CheckUpdatesResponse response)
        {
            // This must run first, because level lookups read the session's custom levels, which
            // this call replaces.
            _levelInfoFacade.Update(response);
            
            var userInventory = _session.UserInventory;
            var xp = response.header.xp - userInventory.Experience;

            var receivedRewards = _rewardsRepository.Get(RewardType.Xp);
            
            // Experience rewards are subtracted so that only the rest of the server difference is
            // applied here; for example, a header of 5000, local 4200 and rewards of 300 give 500.
            foreach (var starReward in receivedRewards)
            {
                xp -= starReward.Amount;
            }
            
            OnExperienceChanged(userInventory, xp);
        }
        
        private void OnExperienceChanged(UserInventoryModel userInventory, long amount)
        {
            if (amount != 0)
            {
                // Level-ups are counted from the experience before it is added, so this call has
                // to come before the addition.
                var levelUps = CalculateActualLevelUps(userInventory, amount);
                var from = userInventory.Experience;

                userInventory.Experience += amount;
                ExperienceChanged(userInventory.Experience, from);

                if (levelUps != 0)
                {
                    // The count is relative to the current level, so a negative count moves the
                    // level down.
                    SetLevel(userInventory.LevelInfo.Level + levelUps);
                }
            }
        }

        public void SetLevel(long level)
        {
            var levelInfo = _levelInfoRepository.Get(level);
            var userInventory = _session.UserInventory;
            var currentLevelInfo = userInventory.LevelInfo;

            // If the level is the same, nothing changes and no event fires.
            if (currentLevelInfo.Level != levelInfo.Level)
            {
                if (levelInfo.Level > currentLevelInfo.Level)
                {
                    // Only on a rise: the prior level is recorded and city-ticket rewards are
                    // collected for the span from the level after the current one to the new
                    // level; dropping levels grants nothing.
                    levelInfo.PreviousLevel = currentLevelInfo.Level;
	                
                    var levelsSpan = new LongRange(currentLevelInfo.Level + 1, levelInfo.Level);
                    var rewards = _cityTicketCreator.Create(levelsSpan);
	                
                    _rewardsCollector.Collect(rewards);
                }

                userInventory.LevelInfo = levelInfo;
                LevelChanged(levelInfo);
            }
        }

        /// <summary>
        /// Walks level thresholds from the current experience, using up the amount level by level.
        /// Going up, a level counts only when the remainder strictly exceeds the gap to
        /// MaxExperience: at level 5 (min 1000, max 2000) with 1800 xp, +500 crosses one level (gap
        /// 200, 300 left), while +200 crosses none.
        /// </summary>
        private int CalculateActualLevelUps(UserInventoryModel userInventory, long amount)
        {
            var levelUps = 0;
            var xp = userInventory.Experience;
            var amountLeft = Math.Abs(amount);
            var calculateLeft = true;

            var targetLevelInfo = userInventory.LevelInfo;

            if (amount > 0)
            {
                while (calculateLeft)
                {
                    var diff = targetLevelInfo.MaxExperience - xp;
                    if (diff < amountLeft)
                    {
                        amountLeft -= diff;
                        xp += diff;
                        levelUps++;
                        targetLevelInfo = _levelInfoRepository.Get(targetLevelInfo.Level + 1);
                    }
                    else
                    {
                        calculateLeft = false;
                    }
                }
            }
            else if (amount < 0)
            {
                // Going down mirrors this against MinExperience and decrements the count; for
                // example, 1100 xp with a min of 1000 and -300 drops at least one level, and being
                // exactly at the minimum drops a level for any negative amount.
                while (calculateLeft)
                {
                    var diff = xp - targetLevelInfo.MinExperience;
                    if (diff < amountLeft)
                    {
                        amountLeft -= diff;
                        xp -= diff;
                        levelUps--;
                        targetLevelInfo = _levelInfoRepository.Get(targetLevelInfo.Level - 1);
                    }
                    else
                    {
                        calculateLeft = false;
                    }
                }
            }
            return levelUps;
        }
    }
}
