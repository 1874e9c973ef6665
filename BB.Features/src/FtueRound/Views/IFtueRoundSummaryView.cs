/*
 * Round summary screen: setters for chests, rewards, collection items, completion chest rewards,
 * daub alert time and city credits, awaitable level, XP and progress updates, and pause or run
 * control.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Models.Rewards;
using BB.Features.User.Models;
using ContentSystem.Scenes;

namespace BB.Features.FtueRound.Views {
    public interface IFtueRoundSummaryView : IFtueTutorialView, IDisposableOwner {
        void UpdateChestsCount(int count);
        void SetFlyingRewardAmount(int amount);
        void UpdateRewardAmount(RewardType rewardType, int amountToAdd);
        void Start();
        void SetupLevelProgress(UserInventoryModel inventoryModel);
        Task SetLevelAsync(long level);
        /// <summary>
        /// All three values are long, e.g. UpdateXpAsync(100, 250, 500) passes start 100, target
        /// 250 and max 500.
        /// </summary>
        Task UpdateXpAsync(long startXp, long targetXp, long maxXp);
        Task UpdateProgressAsync(float targetProgress, Action progressUpdateAction);
        void UpdateCollectionItemType(int typeId);
        void UpdateCollectionItemsProgress(int collectionItemsCount);
        void UnlockCollectionItems();
        /// <summary>
        /// Takes an array of named tuples, each pairing a reward type with a long amount.
        /// </summary>
        void SetupCompletionChestRewards((RewardType RewardType, long Amount)[] completionChestRewards);
        void SetupDaubAlertTime(long seconds);
        void SetupCompleteCityCredits(long amount);
        void ShowCreditTooltip();
        void ShowCoinsTooltip();
        void PauseSummary();
        void RunSummary(bool isFastForwardTurnedOn);
    }
}
