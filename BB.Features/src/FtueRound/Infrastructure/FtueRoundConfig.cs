/*
 * Holds the settings of one first-time-user round as plain public fields with no behaviour: cards,
 * balls, powerups, tips, summary, shadow card popup, bingo rewards, players and UI actions, each
 * in its own nested class. Nullable ints mark values that may be left out.
 */
using BB.Features.PowerUps.Models;

namespace BB.Features.FtueRound.Infrastructure
{
    public class FtueRoundConfig
    {
        public bool isLastRound;
        public bool isFirstRound;
        public int cellCoinsPrize;
        public int cellXpPrize;
        public int roundCards;
        public FtueCardConfig[] cards;
        public int[] balls;
        public FtueRoundPowerupsConfig powerups;
        public FtueRoundSummaryConfig roundSummary;
        public FtueShadowCardPopupConfig shadowCardPopup;
        public FtueTipConfig[] tips;
        public FtueBingoRewardConfig[] bingoRewards;
        public FtuePlayerConfig[] players;
        /// <summary>
        /// Nullable, like the matching delays on FtueRoundModel, so a missing value stays distinct
        /// from a zero delay.
        /// </summary>
        public int? bingoPointerShowDelayMs;
        public int? daubAlertShowDelayMs;
        public int autoClosingTipDelayMs;
        public int? allCellsDaubedAutoBingoDelayMs;
        public FtueUiActionConfig[] uiActions;
        public bool isCityReloadRequired;
        /// <summary>
        /// FtueRoundModel.FlashPatternDelayMs is the delay the pattern animator passes to the view
        /// on every flash cycle.
        /// </summary>
        public int flashPatternDelayMs;
    }

    public class FtueCardConfig
    {
        public int[] numbers;
        public int[] chests;
        public int[] coins;
        public FtueCardPowerupConfig[] powerups;
        public int collectionItemId;
    }

    public class FtueCardPowerupConfig
    {
        public int id;
        public int[] numbers;
    }

    public class FtueRoundPowerupsConfig
    {
        public int powerupDaubCount;
        public int powerupCooldownMs;

        public string powerupChargingText;
        public string powerupCoolingDownText;
        public string powerupPowerUpText;
        public string powerupReadyText;
        /// <summary>
        /// One delay per entry; the array length is not tied to any other count here.
        /// </summary>
        public int[] fingerShowingDelaysMs;

        public FtueRoundPowerupConfig[] items;
    }

    public class FtueRoundPowerupConfig
    {
        public int id;
        public PowerUpType type;
        public string iconState;
    }

    public class FtueTipConfig
    {
        public string type;
        public string eventName;
        /// <summary>
        /// The same nullable shape as FtueTipBase.ShouldBeShown uses, where null means any
        /// iteration and a number means only that one.
        /// </summary>
        public int? iterationToShow;
        public FtueControlNodeOptionsConfig tipNodeOptions;
        public int daubAlertFlyDurationMs;
        public FtueHighlightedNodeOptionsConfig[] highlightedNodesOptions;
    }

    public class FtueHighlightedNodeOptionsConfig
    {
        public string nodeId;
        public string placeholderId;
    }

    public class FtueControlNodeOptionsConfig
    {
        public string nodeId;
        public string showingState;
    }

    public class FtueRoundSummaryConfig
    {
        public bool hasCreditsTooltip;
        public bool hasCoinsTooltip;
        public int changeCoinsAnimationDurationMs;
        /// <summary>
        /// FtueRoundSummary.ChestsRewards is read by index when duplicate chest collection items
        /// are replaced, so it needs spare entries past the chests that have been collected.
        /// </summary>
        public FtueChestRewardConfig[] chestsRewards;
        /// <summary>
        /// Item ids only; the summary model keys its collection items by id.
        /// </summary>
        public int[] collectionItems;
        public bool isFastForwardTurnedOn;
    }

    public class FtueChestRewardConfig
    {
        public BB.Features.Models.Rewards.RewardType type;
        public int amount;
        public int itemId;
    }

    public class FtueShadowCardPopupConfig
    {
        public string state;
        public FtueCollectionItemConfig[] collectionItems;
        public int flyDurationMs;
    }

    public class FtueCollectionItemConfig
    {
        public int id;
        public string placeholderName;
    }

    public class FtueBingoRewardConfig
    {
        public int coins;
        public int credits;
        public int xp;
    }

    public class FtuePlayerConfig
    {
        public string type;
        public string state;
        /// <summary>
        /// Compared with an iteration count, like the iteration fields on tips and UI actions.
        /// </summary>
        public int iterationToWin;
    }
    
    public class FtueUiActionConfig
    {
        public string eventName;
        public string message;
        /// <summary>
        /// Matches FtueUiAction.IsTimeToSend, where null sends on every iteration and a number
        /// sends only when it equals the iteration.
        /// </summary>
        public int? iterationToSend;
    }
}
