/*
 * Keeps the state of one first-time-user round: fixed setup passed to the constructor, plus
 * counters, multipliers and daubed coins that change during play. Totals for coins, credits and XP
 * are worked out again on every read from the cards, the user's won bingo rewards and chest
 * progress, so they always show the latest wins and are never cached. The XP and winnings
 * multipliers start at 1, and the ApplyDouble methods set them to 2. When the chests hold
 * collection items the user already won on cards, the duplicates are swapped for rewards taken in
 * order from the round summary's chest reward list.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Features.Models.Rewards;
using BB.Utils;

namespace BB.Features.FtueRound.Models
{
    public class FtueRoundModel
    {
        public readonly int Id;
        public readonly bool IsLastRound;
        public readonly bool IsFirstRound;
        public readonly int CellCoinsPrize;
        /// <summary>
        /// Private and read only through CellXp, which applies the XP multiplier.
        /// </summary>
        private readonly int _cellXpPrize;
        public readonly int RoundCardsCount;
        public readonly IReadOnlyList<FtueCard> Cards;
        public readonly FtueBalls Balls;

        public readonly FtueRoundSummary RoundSummary;

        public readonly FtueBingoRewards BingoRewards;
        public readonly FtuePlayers Players;
        public readonly FtueChestProgress ChestProgress;

        public readonly int? BingoPointerShowDelayMs;
        public readonly int? DaubAlertShowDelayMs;
        public readonly int? AllCellsDaubedAutoBingoDelayMs;
        public readonly bool IsCityReloadRequired;

        public readonly FtuePowerups Powerups;
        public readonly FtueShadowCard ShadowCard;
        public readonly int FlashPatternDelayMs;

        public readonly FtueTips Tips;
        
        public readonly FtueAnalytics Analytics;
        /// <summary>
        /// Both multipliers are only ever 1 or 2; no method resets them.
        /// </summary>
        private int _xpMultiplier;
        private int _winningsMultiplier;
        /// <summary>
        /// Grows only through AddDaubedCoins and is never reset by this class.
        /// </summary>
        private int _daubedCoins;

        public FtueRoundModel(int id, bool isLastRound, bool isFirstRound, int cellCoinsPrize, int cellXpPrize,
            int roundCardsCount, IReadOnlyList<FtueCard> cards, FtueBalls balls, FtuePowerups powerups, 
            FtueRoundSummary roundSummary, FtueShadowCard shadowCard, FtueTips tips, FtueBingoRewards bingoRewards, 
            FtuePlayers players, int? bingoPointerShowDelayMs, int? daubAlertShowDelayMs, int? allCellsDaubedAutoBingoDelayMs, 
            FtueAnalytics analytics, bool isCityReloadRequired, int flashPatternDelayMs)
        {
            Id = id;
            IsLastRound = isLastRound;
            IsFirstRound = isFirstRound;
            CellCoinsPrize = cellCoinsPrize;
            _cellXpPrize = cellXpPrize;
            RoundCardsCount = roundCardsCount;
            Cards = cards;
            Balls = balls;
            Powerups = powerups;
            RoundSummary = roundSummary;
            ShadowCard = shadowCard;
            Tips = tips;
            BingoRewards = bingoRewards;
            Players = players;
            BingoPointerShowDelayMs = bingoPointerShowDelayMs;
            DaubAlertShowDelayMs = daubAlertShowDelayMs;
            AllCellsDaubedAutoBingoDelayMs = allCellsDaubedAutoBingoDelayMs;
            Analytics = analytics;
            IsCityReloadRequired = isCityReloadRequired;
            FlashPatternDelayMs = flashPatternDelayMs;
            _xpMultiplier = 1;
            _winningsMultiplier = 1;
            // Made here and not passed in, so each round model starts with empty chest progress.
            ChestProgress = new FtueChestProgress();
        }

        public string Uuid { get; set; }

        public bool ShouldShowWelcomeBackPopup { get; set; }

        /// <summary>
        /// True when no bingo rewards exist at all, or when every card's pattern is won; with 3
        /// cards and 2 won it is false while bingos exist. An empty card list also counts as over.
        /// </summary>
        public bool IsRoundOver => !BingoRewards.HasBingos || Cards.All(c => c.BingoPattern.IsWon);

        /// <summary>
        /// Raw sum with no winnings multiplier: 40 daubed plus 25 bingo coins gives 65 even after
        /// doubling.
        /// </summary>
        public int DaubedAndBingoCoins => _daubedCoins + BingoCoins;

        public int BingoCredits => Players.User.WonBingoRewards.Sum(x => x.Credits);

        public int BingoXp => Players.User.WonBingoRewards.Sum(x => x.Xp);

        public int ChestCoins => ChestProgress.GetRewardAmountInChests(RewardType.Coins);

        public int ChestCredits => ChestProgress.GetRewardAmountInChests(RewardType.Credits);

        /// <summary>
        /// With 40 daubed coins and ApplyDoubleWinnings called, this gives 80.
        /// </summary>
        public int MultipliedDaubedCoins => _daubedCoins * _winningsMultiplier;

        public int MultipliedBingoCredits => BingoCredits * _winningsMultiplier;

        public int MultipliedBingoCoins => BingoCoins * _winningsMultiplier;

        public int DaubedXp => Cards.Sum(x => x.DaubedXp);

        /// <summary>
        /// Neither part is multiplied here; the XP multiplier only affects CellXp.
        /// </summary>
        public int TotalXp => DaubedXp + BingoXp;

        public long SummaryXp { get; set; }

        public long SummaryLevel { get; set; }

        /// <summary>
        /// A prize of 5 gives 5, then 10 after ApplyDoubleXp, because the value is read fresh each
        /// time.
        /// </summary>
        public int CellXp => _cellXpPrize * _xpMultiplier;

        public int MissedDaubsFreezesCount { get; private set; }

        public int PowerupReadyPointerCount { get; private set; }

        public bool DoubleWinnings => _winningsMultiplier == 2;

        /// <summary>
        /// Stays true while at least one ball has not been received.
        /// </summary>
        public bool HasBallsInSequence => Balls.AllBalls.Any(b => !b.IsReceived);

        /// <summary>
        /// Cards whose pattern is already won are left out, so their empty cells don't count.
        /// </summary>
        public IEnumerable<FtueCell> NotDaubedCells => NotWonCards.SelectMany(card => card.NotDaubedCells);

        private int BingoCoins => Players.User.WonBingoRewards.Sum(x => x.Coins);

        private IEnumerable<FtueCard> NotWonCards => Cards.Where(c => c.BingoPattern.IsWon == false);

        public void AddDaubedCoins(int coins)
        {
            _daubedCoins += coins;
        }

        public void AddMissedDaubsFreeze()
        {
            ++MissedDaubsFreezesCount;
        }

        public void ApplyDoubleXp()
        {
            _xpMultiplier = 2;
        }

        public void ApplyDoubleWinnings()
        {
            _winningsMultiplier = 2;
        }

        public void AddPowerupReadyPointer()
        {
            ++PowerupReadyPointerCount;
        }

        public IEnumerable<FtueReward> GetChestCollections()
        {
            return ChestProgress.GetChests(RewardType.Collection);
        }

        public IEnumerable<FtueReward> GetChestPowerups()
        {
            return ChestProgress.GetChests(RewardType.Powerups);
        }

        /// <summary>
        /// Replacement rewards are read from RoundSummary.ChestsRewards starting at the number of
        /// collected chests and moving on one per duplicate. With 2 chests collected and 2
        /// duplicates, entries 2 and 3 are used, so the list must be at least that long.
        /// </summary>
        public void ReplaceDuplicateCollectionItemsFromChestRewards()
        {
            var chestIndex = ChestProgress.CollectedChestsCount;
            var alreadyWonCardCollectionItems = GetWonCardCollectionItemsAsFtueRewards();
            var duplicatesChestRewards = EnumerableExtensions.Intersect(ChestProgress.GetChests(RewardType.Collection),
                alreadyWonCardCollectionItems, FtueReward.EqualityComparer);
            // The duplicates are copied to a list first, so ReplaceReward cannot change the
            // sequence while it is being walked.
            foreach (var duplicate in duplicatesChestRewards.ToList())
            {
                ChestProgress.ReplaceReward(duplicate, RoundSummary.ChestsRewards[chestIndex++]);
            }
        }
        
        /// <summary>
        /// Each won card item becomes a collection reward of amount 1 with the item's id, so
        /// FtueReward.EqualityComparer can compare it with chest rewards.
        /// </summary>
        public IEnumerable<FtueReward> GetWonCardCollectionItemsAsFtueRewards()
        {
            return GetWonCardCollectionItems()
                .Select(i => new FtueReward(RewardType.Collection, 1, i.Id));
        }

        /// <summary>
        /// Built lazily on each call. Cards with no collection item are skipped, because the
        /// null-conditional check never equals Won.
        /// </summary>
        public IEnumerable<FtueRoundCollectionItem> GetWonCardCollectionItems()
        {
            foreach (var card in Cards.Where(c => c.CollectionItem?.State == FtueCollectionItemState.Won))
            {
                yield return card.CollectionItem;
            }
        }
    }

    /// <summary>
    /// Summary settings. Each tooltip is shown at most once: its flag stays needed until the
    /// matching Show method records it.
    /// </summary>
    public class FtueRoundSummary
    {
        public readonly bool HasCreditsTooltip;
        public readonly bool HasCoinsTooltip;
        public readonly int ChangeCoinsAnimationDurationMs;
        public readonly IReadOnlyList<FtueReward> ChestsRewards;
        public readonly Dictionary<int, FtueCollectionItem> CollectionItems;
        public readonly bool IsFastForwardTurnedOn;
        
        private bool _isCreditsTooltipShown;
        private bool _isCoinsTooltipShown;

        public FtueRoundSummary(bool hasCreditsTooltip, bool hasCoinsTooltip, int changeCoinsAnimationDurationMs, 
            IReadOnlyList<FtueReward> chestsRewards, IEnumerable<FtueCollectionItem> collectionItems, 
            bool isFastForwardTurnedOn)
        {
            HasCreditsTooltip = hasCreditsTooltip;
            HasCoinsTooltip = hasCoinsTooltip;
            ChangeCoinsAnimationDurationMs = changeCoinsAnimationDurationMs;
            ChestsRewards = chestsRewards;
            // Keyed by item id; two items with the same id make ToDictionary throw.
            CollectionItems = collectionItems.ToDictionary(i => i.Id, i => i);
            IsFastForwardTurnedOn = isFastForwardTurnedOn;
        }

        public bool NeedShowCreditsTooltip => HasCreditsTooltip && _isCreditsTooltipShown == false;

        public bool NeedShowCoinsTooltip => HasCoinsTooltip && _isCoinsTooltipShown == false;

        /// <summary>
        /// Only records that the tooltip was shown; it draws nothing.
        /// </summary>
        public void ShowCreditTooltip()
        {
            _isCreditsTooltipShown = true;
        }
        
        public void ShowCoinsTooltip()
        {
            _isCoinsTooltipShown = true;
        }

        public IEnumerable<FtueCollectionItem> GetCollectionItems(System.Func<FtueCollectionItem, bool> predicate)
        {
            return CollectionItems.Values.Where(predicate);
        }
    }

    /// <summary>
    /// Fixed shadow card data: a state string, the round's collection items and how long they fly.
    /// </summary>
    public class FtueShadowCard
    {
        public readonly string State;
        public readonly IReadOnlyList<FtueRoundCollectionItem> CollectionItems;
        public readonly int FlyDurationMs;

        public FtueShadowCard(string state, IReadOnlyList<FtueRoundCollectionItem> collectionItems, int flyDurationMs)
        {
            State = state;
            CollectionItems = collectionItems;
            FlyDurationMs = flyDurationMs;
        }
    }
}
