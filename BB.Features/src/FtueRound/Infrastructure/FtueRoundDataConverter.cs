/*
 * Converts a round config into an FtueRoundModel. The shadow card is built first so that cards can
 * link to its collection items. Cards and cells come next, because balls and powerups are resolved
 * by finding cells whose numbers match. Each card's number list is laid onto a 5x5 grid that skips
 * the centre, and each cell is flagged by its position. Tips and UI actions are grouped by event
 * name, and a null or empty list yields null. An unknown powerup type or tip type throws.
 */
using BB.Features.FtueRound.Models;
using BB.Features.PowerUps.Models;
using BB.Features.User.Models;
using BB.Utils;
using Monosyne.MVC;
using Index = Monosyne.MVC.Index;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BB.Features.FtueRound.Infrastructure
{
    internal class FtueRoundDataConverter : IFtueRoundDataConverter
    {
        /// <summary>
        /// Card geometry. The grid is 5x5 and its centre, linear 12 or row 2 column 2, receives no
        /// config number, so config indexes from 12 upward shift by one slot.
        /// </summary>
        private class FtueCardConstants
        {
            public const int MatrixSize = 5;
            public const int MinMatrixIndex = 0;
            public const int MaxMatrixIndex = MatrixSize - 1;
            public const int OffsetAfterCardCenter = 1;
            public const int CardCenterLinearIndex = 12;
        }

        /// <summary>
        /// Strings that ToTip matches against tipConfig.type.
        /// </summary>
        private static class FtueTipType
        {
            public const string PausingTip = "pausingTip";
            public const string AutoClosingTip = "autoClosingTip";
            public const string DaubAlertTip = "daubAlertTip";
        }

        public FtueRoundModel ToRoundModel(int roundId, FtueRoundConfig roundConfig, UserProfileModel userProfile)
        {
            var shadowCard = ToShadowCard(roundConfig.shadowCardPopup);
            // A card's position in the config becomes its index. shadowCard must exist before this
            // line because ToCard looks up collection items in it.
            var cards = roundConfig.cards.Select((c, i) => ToCard(c, i, shadowCard)).ToArray();
            // Powerups are built after the cards because they hold references to cells of these
            // exact card objects.
            var powerups = ToFtuePowerups(cards, roundConfig.cards, roundConfig.powerups);

            // A ball's index is its position in the config's ball order. Each ball holds the cells
            // on every card that carry its number.
            return new FtueRoundModel(
                roundId,
                roundConfig.isLastRound,
                roundConfig.isFirstRound,
                roundConfig.cellCoinsPrize,
                roundConfig.cellXpPrize,
                roundConfig.roundCards,
                cards,
                new FtueBalls(roundConfig.balls.SelectArray((b, i) => ToBall(b, i, cards))),
                powerups,
                ToRoundSummary(roundConfig.roundSummary),
                shadowCard,
                ToTips(roundConfig.tips, roundConfig.autoClosingTipDelayMs),
                ToBingoRewards(roundConfig.bingoRewards),
                ToPlayers(roundConfig.players, userProfile),
                roundConfig.bingoPointerShowDelayMs,
                roundConfig.daubAlertShowDelayMs,
                roundConfig.allCellsDaubedAutoBingoDelayMs,
                ToAnalytics(roundConfig.uiActions),
                roundConfig.isCityReloadRequired,
                roundConfig.flashPatternDelayMs
            );
        }

        private static FtueBingoRewards ToBingoRewards(IReadOnlyCollection<FtueBingoRewardConfig> rewardsConfig)
        {
            // Rewards are numbered from 1, so the first config entry becomes reward 1.
            return new FtueBingoRewards(rewardsConfig.SelectArray((x, i) => new FtueBingoReward(i + 1, x.coins, x.credits, x.xp)));
        }

        private static FtuePlayers ToPlayers(IReadOnlyList<FtuePlayerConfig> playersConfig, UserProfileModel userProfile)
        {
            // Each pass overwrites user, so the returned user comes from the last player config,
            // with that config's list index. An empty list gives FtuePlayers a null user.
            FtueUser user = null;

            for (int i = 0; i < playersConfig.Count; i++)
            {
                var playerConfig = playersConfig[i];
                user = new FtueUser(i, playerConfig.state, userProfile);
            }

            return new FtuePlayers(user);
        }

        private static FtueShadowCard ToShadowCard(FtueShadowCardPopupConfig config)
        {
            // With no popup config there is no shadow card, and ToCard's null-conditional lookup
            // then gives each card a null collection item.
            if (config == null)
                return null;

            return new FtueShadowCard(
                config.state,
                config.collectionItems.SelectArraySafe(x => new FtueRoundCollectionItem(x.id, x.placeholderName)),
                config.flyDurationMs);
        }

        private static FtuePowerups ToFtuePowerups(
            IReadOnlyList<FtueCard> cards, FtueCardConfig[] cardConfig, FtueRoundPowerupsConfig powerupConfig)
        {
            // Local iterator over the config items. It is run once by the ToArray call below, so
            // each powerup is built once.
            IEnumerable<FtuePowerupBase> GetFtuePowerups()
            {
                foreach (var item in powerupConfig.items)
                    yield return ToFtuePowerup(cards, cardConfig, item);
            }

            return new FtuePowerups(
                powerupConfig.powerupDaubCount,
                powerupConfig.powerupCooldownMs,
                powerupConfig.powerupChargingText,
                powerupConfig.powerupCoolingDownText,
                powerupConfig.powerupPowerUpText,
                powerupConfig.powerupReadyText,
                powerupConfig.fingerShowingDelaysMs,
                GetFtuePowerups().ToArray()
            );
        }

        private static FtuePowerupBase ToFtuePowerup(
            IReadOnlyList<FtueCard> cards, FtueCardConfig[] cardConfig, FtueRoundPowerupConfig powerupConfig)
        {
            // Collects the numbers listed for this powerup id across all card configs. The query
            // is lazy, so the Contains call below enumerates it again for each cell it checks.
            var powerupNumbers = cardConfig
                .SelectMany(c => c.powerups
                    .Where(p => p.id == powerupConfig.id))
                .SelectMany(p => p.numbers);

            // Cells are matched by number on any card, so a number present on two cards selects
            // the cell on both.
            var cells = cards.SelectMany(card => card.Cells.Where(cell => powerupNumbers.Contains(cell.Number))).ToList();

            // DoubleXp and DoubleWinnings take no cells. Any other type falls through to
            // NotImplementedException, whose message is the text "type" from nameof.
            switch (powerupConfig.type)
            {
                case PowerUpType.SingleDaub:
                    return new FtueSingleDaubPowerup(powerupConfig.id, powerupConfig.iconState, cells);
                case PowerUpType.DoubleDaub:
                    return new FtueDoubleDaubPowerup(powerupConfig.id, powerupConfig.iconState, cells);
                case PowerUpType.InstantWin:
                    return new FtueInstantWinPowerup(powerupConfig.id, powerupConfig.iconState, cells);
                case PowerUpType.TreasureSquare:
                    return new FtueTreasureSquarePowerup(powerupConfig.id, powerupConfig.iconState, cells);
                case PowerUpType.DoubleXp:
                    return new FtueDoubleXpPowerup(powerupConfig.id, powerupConfig.iconState);
                case PowerUpType.DoubleWinnings:
                    return new FtueDoubleWinningsPowerup(powerupConfig.id, powerupConfig.iconState);
            }

            throw new NotImplementedException(nameof(powerupConfig.type));
        }

        private static FtueReward ToChestReward(FtueChestRewardConfig chestRewardConfig)
        {
            return new FtueReward(chestRewardConfig.type, chestRewardConfig.amount, chestRewardConfig.itemId);
        }

        private static FtueCard ToCard(FtueCardConfig cardConfig, int index, FtueShadowCard shadowCard)
        {
            // Id 0 never matches, so a card whose collectionItemId is 0 gets no item. Without a
            // shadow card the item is null.
            var collectionItem = shadowCard?.CollectionItems.FirstOrDefault(x => x.Id != 0 && x.Id == cardConfig.collectionItemId);

            // The card is created before its cells so that each cell can refer back to it; Cells
            // is assigned afterwards.
            var card = new FtueCard(index, collectionItem);
            var cells = cardConfig.numbers.Select((n, i) => ToCardCell(n, i, cardConfig.coins, cardConfig.chests, card)).ToArray();
            card.Cells = cells;
            return card;
        }

        private static FtueCell ToCardCell(int number, int linearIndex, int[] coins, int[] chests, FtueCard card)
        {
            var cardCenterIndex = FtueCardConstants.CardCenterLinearIndex;
            // Example: linear 11 stays 11 and maps to (2,1), while linear 12 becomes 13 and maps
            // to (2,3). A 24-number list therefore fills every slot except the centre (2,2).
            var modifiedLinearIndex = linearIndex < cardCenterIndex ? linearIndex : linearIndex + 1;
            var matrixIndex = new Index(modifiedLinearIndex / FtueCardConstants.MatrixSize, modifiedLinearIndex % FtueCardConstants.MatrixSize);

            // A number listed in both coins and chests gets Coin, because coins are checked first.
            return new FtueCell(
                number,
                linearIndex,
                matrixIndex,
                ToCellType(matrixIndex),
                number.In(coins) ? FtueCellModifiers.Coin : number.In(chests) ? FtueCellModifiers.Chest : FtueCellModifiers.None,
                card);
        }

        /// <summary>
        /// Flags combine. (0,0) gets RightDiagonal and Corner, (0,4) gets LeftDiagonal and Corner,
        /// and (2,1) gets only CentralRow. (2,2) would get all four line flags, but no config
        /// number maps there.
        /// </summary>
        private static FtueCellType ToCellType(Index matrixIndex)
        {
            var cellType = FtueCellType.General;

            if (matrixIndex.Row - matrixIndex.Column == 0)
                cellType |= FtueCellType.RightDiagonal;

            if (matrixIndex.Row + matrixIndex.Column == FtueCardConstants.MaxMatrixIndex)
                cellType |= FtueCellType.LeftDiagonal;

            if (matrixIndex.Row == FtueCardConstants.MinMatrixIndex || matrixIndex.Row == FtueCardConstants.MaxMatrixIndex)
            {
                if (matrixIndex.Column == FtueCardConstants.MinMatrixIndex || matrixIndex.Column == FtueCardConstants.MaxMatrixIndex)
                    cellType |= FtueCellType.Corner;
            }

            if (matrixIndex.Row == FtueCardConstants.MatrixSize / 2)
                cellType |= FtueCellType.CentralRow;

            if (matrixIndex.Column == FtueCardConstants.MatrixSize / 2)
                cellType |= FtueCellType.CentralColumn;

            return cellType;
        }

        private static FtueAnalytics ToAnalytics(IReadOnlyCollection<FtueUiActionConfig> uiActions)
        {
            // Returning null here leaves the round's Analytics null, and the analytics handler
            // then treats every event as not tracked.
            if (uiActions.IsNullOrEmpty())
                return null;

            // Actions are grouped by event name, with config order kept inside each group. The
            // keys come from GroupBy, so they are distinct.
            return new FtueAnalytics(uiActions
                .GroupBy(a => a.eventName)
                .ToDictionary(
                    g => g.Key,
                    g => g.Select(a => new FtueUiAction(
                            a.message,
                            a.iterationToSend))
                        .ToArray()));
        }

        private static FtueTips ToTips(IReadOnlyCollection<FtueTipConfig> tips, int autoClosingTipDelayMs)
        {
            if (tips.IsNullOrEmpty())
                return null;

            // Every tip, whatever its event, receives the same round-wide auto-closing delay, but
            // only auto-closing tips use it.
            return new FtueTips(tips
                .GroupBy(t => t.eventName)
                .ToDictionary(
                    g => g.Key,
                    g => g.Select(x => ToTip(x, autoClosingTipDelayMs)).ToArray()));
        }

        private static FtueTipBase ToTip(FtueTipConfig tipConfig, int autoClosingTipDelayMs)
        {
            // Daub alert tips read neither tipNodeOptions nor the delay. An unrecognised type
            // string throws InvalidOperationException.
            switch (tipConfig.type)
            {
                case FtueTipType.PausingTip:
                    return new FtueRequestingPauseTip(
                        tipConfig.iterationToShow,
                        new FtueControlNodeOptions(tipConfig.tipNodeOptions.nodeId, tipConfig.tipNodeOptions.showingState));
                case FtueTipType.AutoClosingTip:
                    return new FtueAutoClosingTip(
                        tipConfig.iterationToShow,
                        new FtueControlNodeOptions(tipConfig.tipNodeOptions.nodeId, tipConfig.tipNodeOptions.showingState),
                        autoClosingTipDelayMs);
                case FtueTipType.DaubAlertTip:
                    return new FtueDaubAlertTip(tipConfig.iterationToShow, tipConfig.daubAlertFlyDurationMs);
            }

            throw new InvalidOperationException();
        }

        private static FtueRoundSummary ToRoundSummary(FtueRoundSummaryConfig roundSummaryConfig)
        {
            // Collection item ids are projected with a lazy Select rather than an array.
            return new FtueRoundSummary(
                roundSummaryConfig.hasCreditsTooltip,
                roundSummaryConfig.hasCoinsTooltip,
                roundSummaryConfig.changeCoinsAnimationDurationMs,
                roundSummaryConfig.chestsRewards.SelectArray(ToChestReward),
                roundSummaryConfig.collectionItems.Select(id => new FtueCollectionItem(id)),
                roundSummaryConfig.isFastForwardTurnedOn);
        }

        /// <summary>
        /// Scans every cell on every card. A ball whose number appears on no card gets an empty
        /// cell array.
        /// </summary>
        private static FtueBall ToBall(int number, int index, IReadOnlyList<FtueCard> cards)
        {
            var cells = cards.SelectMany(c => c.Cells.Where(x => x.Number == number)).ToArray();
            return new FtueBall(number, index, cells);
        }
    }
}
