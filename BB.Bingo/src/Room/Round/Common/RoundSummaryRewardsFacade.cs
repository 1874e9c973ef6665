/*
 * Takes pending rewards out of the shared rewards repository and shapes them into the entries a
 * round summary shows, with one Claim method per summary section. Most Claim methods remove what
 * they return with RemoveAll, so the order in which callers run them decides which section gets a
 * reward that several filters match. Coins and XP are merged into single entries built by
 * CreateSummaryReward, and XP split out of round rewards goes through HandleXpReward. The
 * converter at the end reads round reward data that arrives as a JSON string.
 */
using BB.Features.City.Models;
namespace BB.Bingo.Room.Round.Common
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using BB.Bingo.Common.Extentions;
    using BB.Bingo.RoomBasis.RoundSummary.Common;
    using BB.Features.Communication;
    using BB.Features.Communication.StaticData;
    using BB.Features.Communication.StaticData.Dto;
    using BB.Features.Models.Rewards;
    using BB.Features.Rewards;
    using BB.Utils;

    public class RoundSummaryRewardsFacade : IRoundSummaryRewardsFacade
    {
        /// <summary>
        /// Pending rewards; each claim below removes what it takes, so later claims no longer see
        /// it.
        /// </summary>
        private readonly IRewardsRepository _rewardsRepository;
        private readonly IStaticDataRepository _staticData;
        /// <summary>
        /// Supplies the current level and the frames and daubers the player already owns.
        /// </summary>
        private readonly GameSession _gameSession;

        public RoundSummaryRewardsFacade(IRewardsRepository rewardsRepository, IStaticDataRepository staticData, GameSession gameSession)
        {
            _rewardsRepository = rewardsRepository;
            _staticData = staticData;
            _gameSession = gameSession;
        }

        /// <summary>
        /// Builds up to three entries: merged coins, the round XP split out of round rewards, and
        /// summed room XP; a section with nothing to show adds no entry.
        /// </summary>
        public IEnumerable<RewardModel> ClaimRoundRewards()
        {
            var list = new List<RewardModel>();
            
            // Coins from the round end and the daily extra are merged into one entry, for example
            // 100 + 50 gives a single Coins entry of 150.
            var coinsSum = _rewardsRepository.RemoveAll(RewardEvent.Round, RewardType.Coins).Sum(r => r.Amount);
            coinsSum += _rewardsRepository.RemoveAll(RewardEvent.DailyExtra, RewardType.Coins).Sum(r => r.Amount);
            if (coinsSum > 0)
                list.Add(CreateSummaryReward(RewardType.Coins, coinsSum));

            var currentRoundXp = HandleXpReward(r => r.IsRoundXpReward(), r => r.Options.OtherXp);
            if (currentRoundXp != null)
            {
                // The entry carries its total again as OtherXp, so a sum of 40 gives Amount 40 and
                // OtherXp 40.
                currentRoundXp.Options = new RewardOptionsModel {OtherXp = (int) currentRoundXp.Amount};
                list.Add(currentRoundXp);
            }
            
            // Room XP rewards are removed and summed into one BingoRoomXP entry, so 10 and 15 give
            // 25.
            var roomXpRewards = _rewardsRepository.RemoveAll(r => r.IsRoundRoomXpReward()).ToArray();
            if (roomXpRewards.Length > 0)
            {
                var roomXp = roomXpRewards.Sum(r => r.Amount);
                list.Add(CreateSummaryReward(RewardType.BingoRoomXP, roomXp));
            }
            
            return list.ToArray();
        }

        /// <summary>
        /// Same steps as ClaimRoundRewards for the rank section: BingoXp from Round and DailyExtra
        /// is merged, rank XP goes through HandleXpReward into BingoXp options, and rank room XP is
        /// summed.
        /// </summary>
        public IEnumerable<RewardModel> ClaimRanksRewards()
        {
            var list = new List<RewardModel>();

            var bingoXpSum = _rewardsRepository.RemoveAll(RewardEvent.Round, RewardType.BingoXp).Sum(r => r.Amount);
            bingoXpSum += _rewardsRepository.RemoveAll(RewardEvent.DailyExtra, RewardType.BingoXp).Sum(r => r.Amount);
            if (bingoXpSum > 0)
                list.Add(CreateSummaryReward(RewardType.BingoXp, bingoXpSum));
            
            var currentRankXp = HandleXpReward(r => r.IsRankXpReward(), r => r.Options.BingoXp);
            if (currentRankXp != null)
            {
                currentRankXp.Options = new RewardOptionsModel {BingoXp = (int) currentRankXp.Amount};
                list.Add(currentRankXp);
            }
            
            var roomXpRewards = _rewardsRepository.RemoveAll(r => r.IsRankRoomXpReward()).ToArray();
            if (roomXpRewards.Length > 0)
            {
                var roomXp = roomXpRewards.Sum(r => r.Amount);
                list.Add(CreateSummaryReward(RewardType.BingoRoomXP, roomXp));
            }
            
            return list.ToArray();
        }

        /// <summary>
        /// Reads Round rewards without removing them and turns the VIP XP ones into one RoundXP
        /// entry holding the XP total and the first reward's percentage text; returns null when
        /// there are none.
        /// </summary>
        public RewardModel ClaimVipXpReward()
        {
            var vipXpReward = _rewardsRepository.Get(RewardEvent.Round).Where(r => r.IsVipXpReward()).ToArray();

            if (vipXpReward.Length > 0)
            {
                // Read before HandleXpReward runs, because the entry it returns has no options.
                var vipXpPercentageText = vipXpReward.First().Options.VipXpReward.VipXpPercentageText;

                var vipXpRewardModel = HandleXpReward(vipXpReward, r => r.IsVipXpReward(), r => r.Options.VipXpReward.VipXp);

                if (vipXpRewardModel != null)
                {
                    vipXpRewardModel.Options = new RewardOptionsModel
                    {
                        VipXpReward = new VipXpReward((int) vipXpRewardModel.Amount, vipXpPercentageText)
                    };

                    return vipXpRewardModel;
                }
            }

            return null;
        }
        
        public IReadOnlyCollection<RewardModel> ClaimRanks()
        {
            // Every Round Rank reward is removed, but only those with a positive Amount are
            // returned; the rest are dropped.
            return _rewardsRepository.RemoveAll(RewardEvent.Round, RewardType.Rank).Where(r => r.Amount > 0).ToArray();
        }
        
        /// <summary>
        /// This is an iterator, so RemoveAll runs only once the caller starts enumerating; until
        /// then nothing leaves the repository.
        /// </summary>
        public IEnumerable<RewardModel> ClaimTurnInRewards()
        {
            // Turn-in achievements stay for ClaimTurnInAchievements, and negative Album amounts
            // for ClaimTurnInCollectionsRewards.
            var rewards = _rewardsRepository.RemoveAll(r =>
                r.Event == RewardEvent.Turnin && r.Type != RewardType.Achievement && r.Amount > 0);

            foreach (var reward in rewards)
            {
                var cityTier = reward.Options?.CityTier;

                // Rewards with a city tier other than None, except BattlepassReward, are reported
                // as BPConversion with their amount, item and options; when Options is null,
                // cityTier is null, which also differs from None.
                if (cityTier != CityTier.None && reward.Type != RewardType.BattlepassReward)
                {
                    yield return CreateSummaryReward(RewardType.BPConversion, reward.Amount, reward.ItemId,
                        reward.Options);
                }
                else if (CheckIsActualReward(reward))
                {
                    // Reached only when CheckIsActualReward passes; frames or daubers the player
                    // already owns are removed but not yielded.
                    yield return reward;
                }
            }
        }

        public IReadOnlyList<RewardModel> ClaimTurnInAchievements()
        {
            return _rewardsRepository.RemoveAll(r =>
                r.Event == RewardEvent.Turnin && r.Type == RewardType.Achievement).ToArray();
        }

        /// <summary>
        /// Achievement and MapMilestone types from album completion events stay in the repository
        /// for other claims.
        /// </summary>
        public IReadOnlyCollection<RewardModel> ClaimAlbumCompletedRewards()
        {
            return _rewardsRepository.RemoveAll(r =>
                r.Event.In(RewardEvent.AlbumCompleted, RewardEvent.AllAlbumsCompleted) && 
                r.Type.NotIn(RewardType.Achievement, RewardType.MapMilestone)).ToArray();
        }
        
        public IReadOnlyCollection<RewardModel> ClaimAlbumAchievements()
        {
            return _rewardsRepository.RemoveAll(r => r.IsAlbumAchievementReward()).ToArray();
        }

        public IReadOnlyCollection<RewardModel> ClaimBecameParticipantRewards()
        {
            return _rewardsRepository.RemoveAll(r =>
                r.IsBecameParticipantTournament()).ToArray();
        }

        public IReadOnlyCollection<RewardModel> ClaimCollectionsRewards()
        {
            // Each collection reward becomes an Album entry of Amount 1 with its item and options,
            // so a reward of Amount 3 still shows as 1.
            return _rewardsRepository.RemoveAll(r => r.Event == RewardEvent.Round && r.IsCollectionReward()).Select(r =>
                CreateSummaryReward(RewardType.Album, 1, r.ItemId, r.Options)).ToArray();
        }
        
        public IReadOnlyCollection<RewardModel> ClaimPlayerTournamentPoints()
        {
            return _rewardsRepository.RemoveAll(r => r.IsPlayerTournamentPoints()).ToArray();
        }

        /// <summary>
        /// Claim rewards for mod wins. Careful - any events passed in could discard scratch earned rewards too.
        /// </summary> <param name="modEvents">The mod events for which to claim rewards.</param>
        public IReadOnlyCollection<RewardModel> ClaimModRewards(params RewardEvent[] modEvents)
        {
            // Wheel bonuses and spins are skipped so that ClaimStarsProgressRewards, which takes
            // them from any event, still gets them.
            return _rewardsRepository.RemoveAll(r => modEvents.Contains(r.Event) 
                                                     && r.Type.NotIn(RewardType.WheelBonuses, RewardType.WheelSpins)).ToArray();
        }
    
        public IReadOnlyList<RewardModel> ClaimStarsProgressRewards()
        {
            return _rewardsRepository.RemoveAll(r => r.Type is RewardType.WheelBonuses or RewardType.WheelSpins).ToArray();
        }

        public IReadOnlyList<RewardModel> ClaimMapMilestoneProgressRewards()
        {
            return _rewardsRepository.RemoveAll(r => r.Type.In(RoundSummaryConstants.MapMilestoneRewardTypes)).ToArray();
        }

        public IReadOnlyList<RewardModel> ClaimRoundAchievements()
        {
            // Achievements whose ItemId is not a key of the static achievement data are left in
            // the repository.
            return _rewardsRepository.RemoveAll(r => r.IsRoundAchievementReward() && _staticData.Achievement.ContainsKey(r.ItemId)).ToArray();
        }
        
        public IReadOnlyList<RewardModel> ClaimRoundAchievementsRewards()
        {
            // The coin and BingoXp sums in ClaimRoundRewards and ClaimRanksRewards read only Round
            // and DailyExtra events, so these achievement rewards stay separate.
            return _rewardsRepository.RemoveAll(r => r.Event == RewardEvent.Achievement && r.Type.In(RewardType.Coins, RewardType.BingoXp)).ToArray();
        }
        
        public  IReadOnlyCollection<RewardModel> ClaimTurnInCollectionsRewards()
        {
            // Only negative Album amounts from turn-ins; ClaimTurnInRewards takes the positive
            // ones.
            return _rewardsRepository.RemoveAll(r => r.Event == RewardEvent.Turnin && r.Type == RewardType.Album && r.Amount < 0).ToArray();
        }

        public IReadOnlyCollection<RewardModel> ClaimBigWinWheelRewards()
        {
            return _rewardsRepository.RemoveAll(r => r.Event.In(RewardEvent.ModLuckyAdsBigWinWheel, RewardEvent.ModLuckyIapBigWinWheel)).ToArray();
        }

        public IReadOnlyCollection<RewardModel> ClaimBingoRoundRewards()
        {
            return _rewardsRepository.RemoveAll(r => (int)r.Event == (int)RewardEvent.BingoRound).ToArray();
        }

        public IReadOnlyCollection<RewardModel> ClaimChestsRewards()
        {
            return _rewardsRepository.RemoveAll(r => r.IsChestReward()).ToArray();
        }

        /// <summary>
        /// Only reads the repository: the highest Level amount among LevelUp rewards is compared
        /// with the session level, so rewards of 5 and 6 against level 5 give true; with no such
        /// rewards the result is false.
        /// </summary>
        public bool CheckLevelUpRewards()
        {
            var levelUpEvents = _rewardsRepository.List().Where(r => r.Event == RewardEvent.LevelUp && r.Type == RewardType.Level).ToArray();
            if (levelUpEvents.Length > 0)
            {
                var newLvl = levelUpEvents.Max(r => r.Amount);
                return newLvl != _gameSession.UserInventory.LevelInfo.Level;
            }

            return false;
        }

        private static RewardModel CreateSummaryReward(RewardType type, long amount, int itemId = -1,
            RewardOptionsModel options = null)
        {
            return new RewardModel()
            {
                Type = type,
                Amount = amount,
                ItemId = itemId,
                Options = options
            };
        }

        /// <summary>
        /// Gathers the matching Round rewards without removing them, then hands them to the
        /// overload below.
        /// </summary>
        private RewardModel HandleXpReward(Func<RewardModel, bool> xpRewardTypePredicate,
            Func<RewardModel, int> xpRewardSelector)
        {
            var xpRewards = _rewardsRepository.Get(RewardEvent.Round)
                .Where(xpRewardTypePredicate).ToArray();

            return HandleXpReward(xpRewards, xpRewardTypePredicate, xpRewardSelector);
        }

        /// <summary>
        /// Sums the selected XP part of each gathered reward into one RoundXP entry and lowers each
        /// reward's Amount by that part; returns null when nothing was gathered.
        /// </summary>
        private RewardModel HandleXpReward(IReadOnlyCollection<RewardModel> xpRewards,
            Func<RewardModel, bool> xpRewardTypePredicate, Func<RewardModel, int> xpRewardSelector)
        {
            // For whatever reason, client will sometimes receive a duplicate xp reward: the same reward sent twice.
            // This condition handles that case by dropping the duplicate(s) entirely.
            _rewardsRepository.RemoveAll(r =>
                r.Event == RewardEvent.Round && xpRewardTypePredicate(r) &&
                r.Amount == xpRewardSelector(r));

            // xpRewards was built before the removal above, so removed rewards still count: Amount
            // 30 with OtherXp 30 and Amount 50 with OtherXp 20 sum to 50, the first is removed and
            // the second ends with Amount 30.
            if (xpRewards.Count > 0)
            {
                var sum = 0;

                foreach (var r in xpRewards)
                {
                    var val = xpRewardSelector(r);

                    sum += val;

                    r.Amount -= val;
                }

                return CreateSummaryReward(RewardType.RoundXP, sum);
            }

            return null;
        }

        /// <summary>
        /// Frames and daubers count only if their ItemId is not in the owned list; every other type
        /// passes.
        /// </summary>
        private bool CheckIsActualReward(RewardModel reward)
        {
            switch (reward.Type)
            {
                case RewardType.Frame:
                    return _gameSession.GameInfo.Frames.All(id => id != reward.ItemId);
                case RewardType.Dauber:
                    return _gameSession.GameInfo.Daubers.All(id => id != reward.ItemId);
                default:
                    return true;
            }
        }
    }
    
    /// <summary>
    /// Handles RoundRewardsDto values sent as a JSON string that holds JSON: the outer string is
    /// read first, then parsed again into the target type.
    /// </summary>
    class StringToRewardSummaryConverter : Features.Communication.Converters.ReadOnlyJsonConverter
    {
        public override object ReadJson(Newtonsoft.Json.JsonReader reader, Type objectType, object existingValue,
            Newtonsoft.Json.JsonSerializer serializer)
        {
            var recordResult = serializer.Deserialize<string>(reader);
            return Newtonsoft.Json.JsonConvert.DeserializeObject(recordResult, objectType);
        }

        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(Features.Communication.EndRound.Dto.RoundRewardsDto);
        }
    }
}
