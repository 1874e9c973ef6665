/*
 * Assembles the round-summary context that the end-of-round screens and the rewards dispatcher
 * consume. Create reads the current city and user inventory from the bingo session, combines them
 * with the server summary model and the round model, and builds the city, round, progress and view
 * records. It then claims each reward group from the rewards facade and queues most of them on the
 * context for later dispatch. Card and rank rewards are instead stored as sorted arrays, and
 * chests are copied straight from the summary model. Progress lookups are keyed by the session's
 * current city id, so that city must be set before Create runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BB.Bingo.Common.Session;
using BB.Bingo.Room.EndRound.RoundSummary.Common.Models;
using BB.Bingo.Room.Round.Common.Models;
using BB.Bingo.RoomModules.WheelOfOffers.Common;
using BB.Bingo.RoomModules.WheelOfOffers.Common.Models;
using BB.Features.City.Models;
using BB.Features.Communication;
using BB.Features.Models.Rewards;
using BB.Features.User.Models;

namespace BB.Bingo.Room.Round.Common
{
    /// <summary>
    /// Holds no state of its own between calls; every Create call claims rewards again from the
    /// facade.
    /// </summary>
    internal class RoundSummaryContextFactory : IRoundSummaryContextFactory
    {
        private readonly IRoundSummaryRewardsFacade _rewardsFacade;
        private readonly IBingoSession _bingoSession;
        private readonly WheelOfOffersProgressFacade _wheelOfOffersProgressFacade;
        private readonly GameSession _gameSession;

        public RoundSummaryContextFactory(IRoundSummaryRewardsFacade rewardsFacade,
                                          IBingoSession bingoSession,
                                          WheelOfOffersProgressFacade wheelOfOffersProgressFacade,
                                          GameSession gameSession)
        {
            _rewardsFacade                = rewardsFacade;
            _bingoSession                 = bingoSession;
            _wheelOfOffersProgressFacade  = wheelOfOffersProgressFacade;
            _gameSession = gameSession;
        }

        /// <summary>
        /// The level and experience come from the inventory at the moment of the call, so they
        /// reflect whatever has already been applied to it.
        /// </summary>
        public RoundSummaryContext Create(BBRewardSummaryDataModel roundSummaryModel, UserRoundModel roundModel)
        {
            var cityProgressInfo = GetCityProgressInfo(roundSummaryModel);

            UserInventoryModel inventory   = _bingoSession.Game.UserInventory;
            WheelOfOffersProgressInfo wheelOfOffersProgressInfo = _wheelOfOffersProgressFacade.GetProgressModel(_bingoSession.City.Id);

            RoundSummaryViewInfo viewInfo = new RoundSummaryViewInfo(cityProgressInfo.CurrentProgress)
                                            {
                                                UserLevel = inventory.LevelInfo.Level,
                                                UserXp    = inventory.Experience
                                            };

            CityInfo cityInfo = new CityInfo(_bingoSession.City.Id,
                                             _bingoSession.City.Name,
                                             _bingoSession.City.IsSeries,
                                             _bingoSession.CityCollection,
                                             _bingoSession.CityLevel,
                                             _bingoSession.City.CollectionType);

            // The daub count comes from CheckDaubsCollected and is 0 when the summary carries no
            // daub data.
            BingoRoundInfo roundInfo = new BingoRoundInfo(roundModel.IsDoubleXpActive, 
                                                           roundModel.IsDoublePayoutActive, 
                                                           _rewardsFacade.CheckLevelUpRewards(), 
                                                           roundModel.RoundConfig.numCards, 
                                                           CheckDaubsCollected(roundSummaryModel));

            RoundSummaryContext context = new RoundSummaryContext(cityInfo,
                                                                  roundInfo,
                                                                  cityProgressInfo,
                                                                  viewInfo,
                                                                  wheelOfOffersProgressInfo,
                                                                  roundSummaryModel.ReachLevelInfo);

            // These seven groups are merged into the context's dispatch queue in this order, and
            // the dispatcher later drains them by type.
            IReadOnlyCollection<RewardModel> albumCompletedRewards = _rewardsFacade.ClaimAlbumCompletedRewards();
            context.AddRewardsToDispatch(albumCompletedRewards);

            IReadOnlyCollection<RewardModel> turnInCollectionsRewards = _rewardsFacade.ClaimTurnInCollectionsRewards();
            context.AddRewardsToDispatch(turnInCollectionsRewards);

            IReadOnlyCollection<RewardModel> albumAchievements = _rewardsFacade.ClaimAlbumAchievements();
            context.AddRewardsToDispatch(albumAchievements);

            var becameParticipantRewards = _rewardsFacade.ClaimBecameParticipantRewards();
            context.AddRewardsToDispatch(becameParticipantRewards);
            
            IReadOnlyList<RewardModel> goBigCollectionsRewards = _rewardsFacade.ClaimMapMilestoneProgressRewards();
            context.AddRewardsToDispatch(goBigCollectionsRewards);

            IReadOnlyCollection<RewardModel> tournamentPointsReward = _rewardsFacade.ClaimPlayerTournamentPoints();
            context.AddRewardsToDispatch(tournamentPointsReward);

            IReadOnlyCollection<RewardModel> bingoRoundRewards = _rewardsFacade.ClaimBingoRoundRewards();
            context.AddRewardsToDispatch(bingoRoundRewards);

            // Card rewards are ordered by the numeric order of their RewardType, so rewards of the
            // same type end up next to each other.
            context.CardsRewards = _rewardsFacade.ClaimRoundRewards().OrderBy(r => r.Type).ToArray();
            // With the custom comparer, CurrencyHardTournamentTwo rewards come first and the rest
            // follow in RewardType order.
            context.RanksRewards = _rewardsFacade.ClaimRanksRewards().OrderBy(r => r, new RanksRewardsComparer()).ToArray();
            context.Chests       = roundSummaryModel.ChestsModel;

            return context;
        }

        /// <summary>
        /// Each null-conditional step returns 0 when CityModules or daub_to_collect is missing,
        /// instead of throwing.
        /// </summary>
        private static int CheckDaubsCollected(BBRewardSummaryDataModel rewardsData) => rewardsData.CityModules?.daub_to_collect?.collected ?? 0;

        /// <summary>
        /// Pairs the locally stored level progress for the current city with the progress reported
        /// in this summary. If either dictionary has no entry for the city, TryGetValue leaves that
        /// value at its default, and CityProgressInfo receives it as is.
        /// </summary>
        private CityProgressInfo GetCityProgressInfo(BBRewardSummaryDataModel rewardsData)
        {
            _gameSession.CityLevels.TryGetValue(_bingoSession.City.Id, out var cityProgress);
            rewardsData.CityProgresses.TryGetValue(_bingoSession.City.Id, out var summaryProgress);
            return new CityProgressInfo(cityProgress, summaryProgress);
        }               

        /// <summary>
        /// Returns -1 when only x is CurrencyHardTournamentTwo and 1 when only y is, which puts
        /// that type ahead of every other type. When both or neither are that type, it falls back
        /// to comparing the enum values. For example, (CurrencyHardTournamentTwo, CurrencySoft)
        /// gives -1, and two CurrencyHardTournamentTwo rewards give 0.
        /// </summary>
        private class RanksRewardsComparer : IComparer<RewardModel>
        {
            public int Compare(RewardModel x, RewardModel y)
            {
                if (x.Type == RewardType.CurrencyHardTournamentTwo && y.Type != RewardType.CurrencyHardTournamentTwo)
                {
                    return -1;
                }

                if (y.Type == RewardType.CurrencyHardTournamentTwo && x.Type != RewardType.CurrencyHardTournamentTwo)
                {
                    return 1;
                }

                return x.Type.CompareTo(y.Type);
            }
        }
    }
}
