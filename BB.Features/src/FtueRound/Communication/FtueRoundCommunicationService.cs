/*
 * Sends the FTUE round's start, end and fast-forward requests through IFtueRoundApi, with all data
 * read from the shared round model. Start and end run through strategies that show connection-lost
 * and error popups and retry. Start writes the server's round uuid into the model. End-round
 * instrumentation sends that uuid back as roundUuid, so start must finish first. End also sends a
 * reward list and per-round and per-card statistics built from the same model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Execution;
using BB.Features.Communication.Rewards.Dto;
using BB.Features.ErrorHandling;
using BB.Features.FtueRound.Models;
using BB.Features.Models.Rewards;
using BB.Utils;

namespace BB.Features.FtueRound.Communication
{
    internal class FtueRoundCommunicationService : IFtueRoundCommunicationService
    {
        /// <summary>
        /// A fresh builder per request, so each call configures its own strategy.
        /// </summary>
        private readonly Func<INetworkExecutionStrategyBuilder> _builderFactory;
        private readonly IFtueRoundApi _api;
        /// <summary>
        /// Its RoundModel is read when each request is built, so requests carry the model's state
        /// at that moment.
        /// </summary>
        private readonly Infrastructure.IFtueRoundInfoProvider _infoProvider;

        public FtueRoundCommunicationService(
            Func<INetworkExecutionStrategyBuilder> builderFactory, IFtueRoundApi api,
            Infrastructure.IFtueRoundInfoProvider infoProvider)
        {
            _builderFactory = builderFactory;
            _api = api;
            _infoProvider = infoProvider;
        }

        public async Task RequestStartRoundAsync(IViewContext viewContext, CancellationToken token)
        {
            // Error code 2501 is handed to the error popup for start-round failures.
            var result = await BuildStrategy<FtueTutorialStartRoundResponse>(2501, viewContext, token)
                .ExecuteAsync(() => _api.RequestStartRoundAsync(_infoProvider.RoundModel.Id,
                        CreateStartRoundInstrumentation()),
                    token);

            // The uuid is stored only on success and no cancellation; otherwise the model keeps
            // its previous Uuid.
            if (result.IsCompleted && !token.IsCancellationRequested)
            {
                _infoProvider.RoundModel.Uuid = result.Result.roundUuid;
            }
        }

        private FtueStartRoundInstrumentationDto CreateStartRoundInstrumentation()
        {
            // cardsPlayed counts every card, but only cards with a collection item become shadow
            // cards. Example: 4 cards with one item give cardsPlayed 4 and one shadow entry.
            IReadOnlyList<FtueCard> cards = _infoProvider.RoundModel.Cards;

            return new FtueStartRoundInstrumentationDto
            {
                cardsPlayed = cards.Count,
                shadowCards = cards.Where(c => c.CollectionItem != null).Select(CreateShadowCards).ToArray()
            };
        }

        public Task RequestEndRoundAsync(IViewContext viewContext, CancellationToken token)
        {
            // Uses error code 2502; the response's rewards are not read here, and the task is
            // returned for the caller to await.
            return BuildStrategy<FtueTutorialEndRoundResponse>(2502, viewContext, token)
                .ExecuteAsync(() => _api.RequestEndRoundAsync(_infoProvider.RoundModel.Id,
                        _infoProvider.RoundModel.IsLastRound,
                        CreateRewards(), CreateEndRoundInstrumentation()),
                    token);
        }

        public async void SendSwitchFastForwardStateRequest()
        {
            // Fire-and-forget: this async void call takes no token and has no popups. It sends the
            // current IsFastForwardTurnedOn value, with IgnoreIf set for Core.AppException.
            await _builderFactory.Invoke()
                .IgnoreIf<Core.AppException>(null)
                .Build().ExecuteAsync(() => _api.SendSwitchFastForwardStateRequestAsync(
                    _infoProvider.RoundModel.RoundSummary.IsFastForwardTurnedOn), System.Threading.CancellationToken.None);
        }

        private IExecutionStrategy<TResult> BuildStrategy<TResult>(int errorCode, IViewContext viewContext,
            CancellationToken token)
        {
            // The connection-lost handling is added before the error-popup handling; both share
            // the same view context and token.
            return _builderFactory.Invoke()
                .ShowConnectionLostPopupAndRetryIfNoInternet(viewContext, token)
                .ShowErrorPopupAndRetryIfRecoverableException(errorCode, viewContext, token)
                .Build<TResult>();
        }

        /// <summary>
        /// Builds entries in a fixed order: XP, then bingo, chest and daubed coins, then bingo and
        /// chest credits, then chest powerups, chest collections and won card items. Bingo and
        /// daubed amounts use the multiplied values. Zero amounts are dropped, so TotalXp 50 with
        /// ChestCoins 0 yields an XP entry but no chest-coins entry.
        /// </summary>
        private FtueRewardDto[] CreateRewards()
        {
            FtueRoundModel roundModel = _infoProvider.RoundModel;
            var rewards = new List<FtueRewardDto>();
            AppendRewardIfNeeded(rewards, RewardType.Xp, RewardEvent.FtueTutorial, roundModel.TotalXp);
            AppendRewardIfNeeded(rewards, RewardType.Coins, RewardEvent.FtueBingoCoins,
                roundModel.MultipliedBingoCoins);
            AppendRewardIfNeeded(rewards, RewardType.Coins, RewardEvent.FtueChestCoins, roundModel.ChestCoins);
            AppendRewardIfNeeded(rewards, RewardType.Coins, RewardEvent.FtueDaubedCoins,
                roundModel.MultipliedDaubedCoins);
            AppendRewardIfNeeded(rewards, RewardType.Credits, RewardEvent.FtueBingoCredits,
                roundModel.MultipliedBingoCredits);
            AppendRewardIfNeeded(rewards, RewardType.Credits, RewardEvent.FtueChestCredits, roundModel.ChestCredits);
            roundModel.GetChestPowerups().ForEach(
                i => AppendRewardIfNeeded(rewards, i.Type, RewardEvent.Chest, i.Amount, i.ItemId));
            roundModel.GetChestCollections().ForEach(
                i => AppendRewardIfNeeded(rewards, i.Type, RewardEvent.Chest, i.Amount, i.ItemId));
            roundModel.GetWonCardCollectionItemsAsFtueRewards().ForEach(
                i => AppendRewardIfNeeded(rewards, i.Type, RewardEvent.Round, i.Amount, i.ItemId));

            return rewards.ToArray();
        }

        /// <summary>
        /// Only positive amounts are added; zero and negative amounts are skipped. Currency rewards
        /// keep the default itemId 0, and both enums are sent as their int values.
        /// </summary>
        private static void AppendRewardIfNeeded(ICollection<FtueRewardDto> result,
            RewardType rewardType, RewardEvent eventId, int amount, int itemId = 0)
        {
            if (amount > 0)
            {
                result.Add(new FtueRewardDto
                {
                    type = (int) rewardType,
                    eventId = (int) eventId,
                    amount = amount,
                    itemId = itemId
                });
            }
        }

        /// <summary>
        /// Aggregates the round. missedDaubs sums NotDaubedCells over cards, so cards missing 2 and
        /// 3 give 5. The freeze and pointer bingo fields count cards whose flag is set. Each
        /// powerup field counts used powerups of that type. The chest fields give both how many
        /// chests held each reward type and the total amount in them.
        /// </summary>
        private FtueEndRoundInstrumentationDto CreateEndRoundInstrumentation()
        {
            FtueRoundModel model = _infoProvider.RoundModel;
            IReadOnlyList<FtueCard> cards = model.Cards;
            FtuePowerups powerups = model.Powerups;
            FtueChestProgress chestProgress = model.ChestProgress;
            return new FtueEndRoundInstrumentationDto
            {
                roundUuid = model.Uuid,
                coinsWonFromDaubs = model.MultipliedDaubedCoins,
                creditsFromBingos = model.MultipliedBingoCredits,
                coinsWonFromBingo = model.MultipliedBingoCoins,
                collectionItemsWon = model.GetWonCardCollectionItems().Count(),
                missedDaubs = cards.Sum(c => c.NotDaubedCells.Count()),
                freezeMissedDaubs = model.MissedDaubsFreezesCount,
                freezeMissedBingo = cards.Count(c => c.HasMissedBingoFreeze),
                fingerPointerMissedBingo = cards.Count(c => c.HasMissedBingoPointer),
                fingerPointerPowerupReady = model.PowerupReadyPointerCount,
                singleDaubUse = powerups.CountPowerups<FtueSingleDaubPowerup>(x => x.IsUsed),
                doubleDaubUse = powerups.CountPowerups<FtueDoubleDaubPowerup>(x => x.IsUsed),
                instantWinUse = powerups.CountPowerups<FtueInstantWinPowerup>(x => x.IsUsed),
                treasureChestUse = powerups.CountPowerups<FtueTreasureSquarePowerup>(x => x.IsUsed),
                doubleXpUse = powerups.CountPowerups<FtueDoubleXpPowerup>(x => x.IsUsed),
                doublePayoutUse = powerups.CountPowerups<FtueDoubleWinningsPowerup>(x => x.IsUsed),
                numberOfCreditsPrizeWonFromChests = chestProgress.GetChestsCount(RewardType.Credits),
                numberOfCoinsPrizeWonFromChests = chestProgress.GetChestsCount(RewardType.Coins),
                numberOfPowerupsPrizeWonFromChests = chestProgress.GetChestsCount(RewardType.Powerups),
                numberOfItemsPrizeWonFromChests = chestProgress.GetChestsCount(RewardType.Collection),
                creditsWonFromChests = chestProgress.GetRewardAmountInChests(RewardType.Credits),
                coinsWonFromChests = chestProgress.GetRewardAmountInChests(RewardType.Coins),
                powerupsWonFromChests = chestProgress.GetRewardAmountInChests(RewardType.Powerups),
                itemsWonFromChests = chestProgress.GetRewardAmountInChests(RewardType.Collection),
                cards = cards.Select(CreateCard).ToArray()
            };
        }

        /// <summary>
        /// Only called for cards with a collection item, so the 0 fallback never fires from the
        /// start-round path.
        /// </summary>
        private static FtueShadowCardInfoDto CreateShadowCards(FtueCard card)
        {
            return new FtueShadowCardInfoDto
            {
                cardIndex = card.Index,
                itemId = card.CollectionItem?.Id ?? 0
            };
        }

        /// <summary>
        /// Per-card summary. A card without a collection item sends a null shadowCardItemId, and
        /// one without a won bingo reward sends bingoPlace -1 and xpBingo 0. Chest and coin squares
        /// are counted both in total and daubed only.
        /// </summary>
        private static FtueCardInfoDto CreateCard(FtueCard card)
        {
            FtueBingoPattern model = card.BingoPattern;
            return new FtueCardInfoDto
            {
                cardIndex = card.Index,
                shadowCardItemId = card.CollectionItem?.Id,
                badDaubs = card.BadDaubsCount,
                missedDaubs = card.NotDaubedCells.Count(),
                daubCount = card.UserDaubsCount,
                totalDaubs = card.TotalDaubsCount,
                timeFromBingoReady = model.GetTimeFromBingoReady(),
                bingo = model.IsWon,
                bingoPlace = card.WonBingoReward?.Place ?? -1,
                badBingos = card.BadBingoCount,
                chestSquares = card.Cells.Count(x => x.Modifier == FtueCellModifiers.Chest),
                chestSquaresDaubed = card.Cells.Count(x => x.Modifier == FtueCellModifiers.Chest && x.IsDaubed),
                coinSquares = card.Cells.Count(x => x.Modifier == FtueCellModifiers.Coins),
                coinSquaresDaubed = card.Cells.Count(x => x.Modifier == FtueCellModifiers.Coins && x.IsDaubed),
                instantWin = card.IsInstantWin,
                xpDaub = card.DaubedXp,
                xpBingo = card.WonBingoReward?.Xp ?? 0
            };
        }
    }
}
