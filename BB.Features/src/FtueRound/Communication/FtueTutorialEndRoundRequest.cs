/*
 * Payload types for the end-round request. FtueRoundCommunicationService fills them: isLastRound
 * comes from the round model, rewards from CreateRewards and instrumentation from
 * CreateEndRoundInstrumentation. Every field is a plain public field with no logic. The DTOs carry
 * reward entries, round-wide statistics and one statistics entry per card.
 */
namespace BB.Features.FtueRound.Communication
{
    internal class FtueTutorialEndRoundRequest : FtueTutorialRequestBase
    {
        public bool isLastRound;
        public FtueRewardDto[] rewards;
        public FtueEndRoundInstrumentationDto instrumentation;
    }

    internal class FtueRewardDto
    {
        /// <summary>
        /// RewardType cast to int.
        /// </summary>
        public int type;
        /// <summary>
        /// RewardEvent cast to int.
        /// </summary>
        public int eventId;
        public int amount;
        /// <summary>
        /// 0 for currency rewards such as XP, coins and credits.
        /// </summary>
        public int itemId;
    }
    
    internal class FtueEndRoundInstrumentationDto
    {
        /// <summary>
        /// The uuid returned by the start-round response.
        /// </summary>
        public string roundUuid;
        public int coinsWonFromDaubs;
        public int creditsFromBingos;
        public int coinsWonFromBingo;
        public int collectionItemsWon;
        public int missedDaubs;
        public int freezeMissedDaubs;
        public int freezeMissedBingo;
        public int fingerPointerMissedBingo;
        public int fingerPointerPowerupReady;
        public int singleDaubUse;
        public int doubleDaubUse;
        public int instantWinUse;
        public int treasureChestUse;
        public int doubleXpUse;
        public int doublePayoutUse;
        public int numberOfCreditsPrizeWonFromChests;
        public int numberOfCoinsPrizeWonFromChests;
        public int numberOfPowerupsPrizeWonFromChests;
        public int numberOfItemsPrizeWonFromChests;
        public int creditsWonFromChests;
        public int coinsWonFromChests;
        public int powerupsWonFromChests;
        public int itemsWonFromChests;
        public FtueCardInfoDto[] cards;
    }
    
    internal class FtueCardInfoDto
    {
        public int cardIndex;
        /// <summary>
        /// Null when the card has no collection item.
        /// </summary>
        public int? shadowCardItemId;
        public int badDaubs;
        public int missedDaubs;
        public int daubCount;
        public int totalDaubs;
        /// <summary>
        /// Taken as is from FtueBingoPattern.GetTimeFromBingoReady.
        /// </summary>
        public float? timeFromBingoReady;
        public bool bingo;
        /// <summary>
        /// -1 when the card won no bingo reward.
        /// </summary>
        public int bingoPlace;
        public int badBingos;
        public int chestSquares;
        public int chestSquaresDaubed;
        public int coinSquares;
        public int coinSquaresDaubed;
        public bool instantWin;
        public int xpDaub;
        public int xpBingo;
    }
}
