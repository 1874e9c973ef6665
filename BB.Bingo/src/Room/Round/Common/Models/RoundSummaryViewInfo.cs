/*
 * Adds up the rewards of a round summary by reward type and reads the totals back. XP, coins and
 * credits are plain counters, power-ups and collections are kept per item id, and stars go
 * straight into the CityProgressModel passed in, so that shared object is changed.
 */
namespace BB.Bingo.Room.Round.Common.Models
{
    using System.Collections.Generic;
    using System.Linq;
    using Features.BingoGame;
    using Features.City.Models;
    using Features.Models.Rewards;
    using Features.PowerUps.Models;
    using Features.RoundResults.Model;

    public class RoundSummaryViewInfo: IRoundResultViewInfo
    {
        private readonly CityProgressModel _userProgress;
        private readonly Dictionary<int, long> _userCollections = new Dictionary<int, long>();
        private readonly Dictionary<PowerUpType, long> _userPowerUps;

        public RoundSummaryViewInfo(CityProgressModel userProgress)
        {
            _userProgress = userProgress;
            _userPowerUps = new Dictionary<PowerUpType, long>();
        }

        public long UserLevel { get; set; }
        
        public long UserXp { get; set; }
        
        public long UserCoins { get; private set; }
        
        public long UserCredits { get; private set; }

        public IReadOnlyDictionary<PowerUpType, long> UserPowerUps => _userPowerUps;

        /// <summary>
        /// Passes the reward's item id along, which power-ups and collections need.
        /// </summary>
        public void IncreaseValueForReward(RewardModel model)
        {
            IncreaseValueForRewardWithType(model.Type, model.Amount, model.ItemId);
        }

        /// <summary>
        /// The form the summary's rewards factory calls with the capped room points (a float); the
        /// whole points are added.
        /// </summary>
        public void IncreaseValueForRewardWithType(RewardType type, float amount)
        {
            IncreaseValueForRewardWithType(type, (long)amount);
        }

        public void IncreaseValueForRewardWithType(
            RewardType type,
            long amount,
            int itemId = -1)
        {
            // XpByCoins counts as XP and CreditsByCoins as credits. Reward types not listed here
            // are ignored.
            switch (type)
            {
                case RewardType.Xp:
                case RewardType.XpByCoins:
                    UserXp += amount;
                    break;
                case RewardType.Coins:
                    UserCoins += amount;
                    break;
                case RewardType.Credits:
                case RewardType.CreditsByCoins:
                    UserCredits += amount;
                    break;
                case RewardType.Powerups:
                    // The item id is read as the power-up type.
                    AddPowerUp((PowerUpType) itemId, amount);
                    break;
                case RewardType.Collection:
                    AddCollection(itemId, amount);
                    break;
                case RewardType.Stars:
                    // Stars change the progress object itself, not a copy held here.
                    _userProgress.Points += amount;
                    break;
            }
        }

        public long GetValueByRewardType(RewardType type, int itemId = -1)
        {
            // Reverses the mapping used when adding: the paired types read the same counter.
            switch (type)
            {
                case RewardType.Xp:
                case RewardType.XpByCoins:
                    return UserXp;
                
                case RewardType.Coins:
                    return UserCoins;
                
                case RewardType.Credits:
                case RewardType.CreditsByCoins:
                    return UserCredits;
                
                case RewardType.Powerups:
                    // Returns the total over all power-up types; itemId is ignored here.
                    return _userPowerUps.Values.Sum();
                
                case RewardType.Collection:
                    // A collection id never added returns -1, not 0.
                    return _userCollections.ContainsKey(itemId) ? _userCollections[itemId] : -1;
                
                case RewardType.Stars:
                    return (long) _userProgress.Points;
                
                default:
                    // Unlisted types return -1.
                    return -1;
            }
        }

        /// <summary>
        /// Adds to the current amount for the type, or starts from the given amount; for example, 2
        /// and then 3 give 5.
        /// </summary>
        private void AddPowerUp(PowerUpType type, long amount)
        {
            if (_userPowerUps.TryGetValue(type, out var currentAmount))
            {
                currentAmount += amount;
            }
            else
            {
                currentAmount = amount;
            }

            _userPowerUps[type] = currentAmount;
        }

        private void AddCollection(int id, long amount)
        {
            if(_userCollections.ContainsKey(id))
            {
                _userCollections[id] += amount;
            }
            else
            {
                _userCollections.Add(id, amount);
            }
        }
    }
}
