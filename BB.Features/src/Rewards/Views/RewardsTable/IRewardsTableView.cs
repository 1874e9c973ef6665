/*
 * Declares a content view that lays rewards out as a table. Its container size, reward size and
 * alignment on each axis are set first. Rewards are then added one kind at a time through the
 * typed Add methods, or as a sequence of RewardModel.
 */
using System.Collections.Generic;
using BB.Features.Models.Rewards;
using BB.Features.PowerUps.Models;
using Monosyne;
using Monosyne.Layouts.Segments;
using BB.Assets;

namespace BB.Features.Rewards.Views.RewardsTable
{
    public interface IRewardsTableView : IContentView
    {
        Size ContainerSize { set; }
        /// <summary>
        /// Of the sizes and alignments, only RewardSize can be read back, and the others are
        /// write-only.
        /// </summary>
        Size RewardSize { get; set; }
        SegmentAlignMode HorizontalRewardsAlignMode { set; }
        SegmentAlignMode VerticalRewardsAlignMode { set; }

        void AddPowerUp(PowerUpType type, long amount);
        void AddCollection(int id);
        void AddXp(long amount);
        void AddDailyCredits(long dailyCredits);
        void AddCredits(long credits);
        void AddDailyCoins(long dailyCoins);
        void AddCoins(long coins);
        void AddDauber(int id, Color color);
        void AddAvatarFrame(int id);
        void AddTurnInBonus(long amount);
        void AddStars(long amount);
        /// <summary>
        /// The bulk form also takes a RewardDestination, which is Default unless given, while the
        /// typed forms take none.
        /// </summary>
        void AddRewards(IEnumerable<RewardModel> rewards, RewardDestination rewardDestination = RewardDestination.Default);
    }
}
