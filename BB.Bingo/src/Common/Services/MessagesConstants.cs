/*
 * Collects the string names used as message types, payload keys, room variables and round-state
 * values in exchanges with the game server. It also holds a lookup from each power-up type to its
 * server-side type name. The constants are const, so their values are inlined into every assembly
 * that uses them, and a change reaches those callers only after they are recompiled.
 */
using System.Collections.Generic;
using BB.Features.PowerUps.Models;

namespace BB.Bingo.Common.Services {
    public class MessagesConstants {
        //update constants:
        public const string UpdateCardUpdate = "card_update";
        /// <summary>
        /// numCards, like powerUpUsed and powerUpType below, is camelCase, while card_update is
        /// snake_case. Each value must be kept exactly as written, including case.
        /// </summary>
        public const string UpdateNumCards = "numCards";

        public const string UpdatePowerupUsed = "powerUpUsed";
        public const string UpdatePowerupType = "powerUpType";

        //Server card dictionary constants
        public const string UpdateCardPrefix = "card_";
        public const string UpdateCardId = "cardId";

        /// <summary>
        /// delta_start is the value behind UpdateElapsedTime, so the key text does not match the
        /// constant name.
        /// </summary>
        public const string UpdateDaubs = "daubs";
        public const string UpdateCardArray = "cards";
        public const string UpdateElapsedTime = "delta_start";

        //session variable names
        public const string PlayingMinigame = "PLAY_MINIGAME_IN_ROUND";

        //game message constants:
        public const string GameUserJoin = "GAME_USER_JOIN";
        public const string GameUserQuit = "GAME_USER_QUIT";
        public const string GameUserRegister = "GAME_USER_REGISTER";
        public const string GameUserPurchase = "GAME_USER_PURCHASE";
        public const string GameUserGranted = "GAME_USER_GRANTED";
        public const string GameUserQueued = "GAME_USER_QUEUED";
        public const string GameUserEndMatch = "GAME_USER_END_MATCH";

        public const string GameCards = "GAME_CARDS";
        public const string GameCardsUpdate = "GAME_CARDS_UPDATE";

        public const string GamePowerupsRequest = "GAME_POWERUPS_REQUEST";
        public const string GameUserCardUpdate = "GAME_USER_CARD_UPDATE";
        public const string GameUserCardDaub = "GAME_USER_CARD_DAUB";
        public const string GameUserGetPowerups = "GAME_USER_GET_POWERUPS";

        public const string GameMinimumPlayers = "GAME_MINIMUM_PLAYERS";
        public const string GameInvalidPurchase = "GAME_INVALID_PURCHASE";

        public const string GameStartCountDown = "GAME_START_COUNT_DOWN";

        /// <summary>
        /// GameStatus, GameRequestStatus, GameStatusInactive and GameResetStatus are four separate
        /// strings despite their overlapping names.
        /// </summary>
        public const string GameStatus = "GAME_STATUS";
        public const string GameRequestStatus = "GAME_REQUEST_STATUS";
        public const string GameStatusInactive = "GAME_STATUS_INACTIVE";
        public const string GameResetStatus = "GAME_RESET_STATUS";
        public const string GameStart = "GAME_START";
        public const string GameInProgress = "GAME_IN_PROGRESS";
        public const string GameUnjoinable = "GAME_UNJOINABLE";
        public const string GameEnd = "GAME_END";
        public const string GameRegister = "GAME_REGISTER";
        public const string GameRegisterRequest = "GAME_REGISTER_REQUEST";
        public const string GameWinDeclared = "GAME_WIN_DECLARED";
        public const string GameBingoCall = "GAME_BINGO_CALL";
        public const string GameWinnerList = "GAME_WINNER_LIST";
        public const string GameRequestUpdate = "GAME_REQUEST_UPDATE";
        public const string GameUpdate = "GAME_UPDATE";
        public const string UserStateChange = "USER_STATE_CHANGE";
        public const string UserExitedEvent = "USER_EXITED_EVENT";
        public const string UserJoinedEvent = "USER_JOINED_EVENT";
        public const string GameRoomUpdate = "GAME_ROOM_UPDATE";
        public const string GameWillEnd = "GAME_WILL_END";
        public const string GameBadBingo = "GAME_BAD_BINGO";
        public const string GameLateBingo = "GAME_LATE_BINGO";
        public const string GameSurpassedBingo = "GAME_SURPASSED_BINGO";
        /// <summary>
        /// Unlike its neighbours, this value is BINGO_CARD_CANCELLED, without the GAME_ prefix, so
        /// searching for the constant name will not find its value.
        /// </summary>
        public const string GameBingoCancelled = "BINGO_CARD_CANCELLED";
        public const string GameBallUpdate = "GAME_BALL_UPDATE";
        public const string GameCardFreeze = "GAME_CARD_FREEZE";

        //maintenance constants:
        public const string GameMaintenance = "MAINTENANCE";
        /// <summary>
        /// Like MAINTENANCE above, these four values are bare words with no prefix.
        /// </summary>
        public const string GameMaintenanceContinue = "CONTINUE";
        public const string GameMaintenanceRefund = "REFUND";
        public const string GameMaintenanceTerminate = "TERMINATE";
        public const string GameMaintenanceFull = "FULL";

        //x to go constants:
        public const string GameXToGo = "XTG_DATA";

        public const string GameRoundFreeze = "ROUND_FREEZE";
        public const string GameCardsReceived = "CARDS_RECEIVED";
        public const string ForfeitCards = "FORFEIT_CARDS";
        public const string CountDownSynch = "COUNT_DOWN_SYNCH";
        public const string RoundStateChange = "ROUND_STATE_CHANGED";
        public const string RoundStats = "ROUND_STATS";

        public const string GameRewards = "GAME_REWARDS";
        public const string GameWinResult = "GAME_WIN_RESULT";
        public const string WinnerNotification = "WINNER_NOTIFICATION";

        public const string RoomUpdate = "ROOM_UPDATE";

        /// <summary>
        /// GameError's value is just ERROR, which carries no GAME_ prefix.
        /// </summary>
        public const string GameError = "ERROR";
        public const string BadRequest = "BAD_REQUEST";

        //Room variables:
        public const string RoomSettings = "ROOM_SETTINGS";
        public const string RoomReload = "ROOM_RELOAD";

        /// <summary>
        /// The countdown round state is COUNT_DOWN, a different string from GAME_START_COUNT_DOWN
        /// and COUNT_DOWN_SYNCH above.
        /// </summary>
        public const string RoundStateCountdown = "COUNT_DOWN";
        public const string RoundStateInProgress = "IN_PROGRESS";
        public const string RoundStateEndWait = "END_WAIT";
        public const string RoundStateEnd = "END";
        public const string RoundStateInactive = "INACTIVE";

        public const string ChatMessage = "CHAT_MESSAGE";
        public const string RoomInstrumentation = "ROOM_INSTRUMENTATION";

        public const string CatchBird = "CATCH_BIRD";
        /// <summary>
        /// The value is the generic SEND_MESSAGE, so the constant name says more than the string
        /// itself.
        /// </summary>
        public const string SendFeatureWinMessage = "SEND_MESSAGE";

        /// <summary>
        /// Most feature data names carry a BINGO_ or BIG_WIN_ prefix in their values that the
        /// constant names leave out. For example, DaubOMeterData maps to
        /// BINGO_PERSONAL_PROGRESSIVE_DATA.
        /// </summary>
        public const string DaubOMeterData = "BINGO_PERSONAL_PROGRESSIVE_DATA";
        public const string HammerData = "BINGO_HAMMER_DATA";
        public const string PirateBarrelsConfig = "BINGO_PIRATE_BARRELS_CONFIGS";
        public const string PirateCompletedBarrelsConfig = "BINGO_PIRATE_COMPLETED_BARRELS";

        public const string JackpotUpdateData = "BIG_WIN_JACKPOT_UPDATE";
        public const string JackpotWinData = "BIG_WIN_JACKPOT_WIN";
        /// <summary>
        /// JackpotReady's value ends in ACTIVATED, not READY.
        /// </summary>
        public const string JackpotReady = "BIG_WIN_JACKPOT_ACTIVATED";
        public const string DynamicPatternCardConfig = "DYNAMIC_PATTERN_CARD_CONFIG";
        public const string DynamicPatternBingoCard = "DYNAMIC_PATTERN_BINGO_CARD";

        public const string LightningCardConfig = "LIGHTNING_BONUS_DAUB_VALUES";
        public const string LightningPowerUpConfig = "LIGHTNING_BONUS_POWERUP_COMPLETED_CARDS";

        public const string BingoCardReceived = "BINGO_CARD";

        public const string DaubAndFillCardConfig = "DAUB_AND_FILL_CARD_CONFIG";
        public const string DaubAndFillStepsReceived = "DAUB_AND_FILL_DAUB_PROCESSING";
        /// <summary>
        /// The value BINGO_APPLE_CONFIG shares no words with HiddenItemsCardConfig, so trace this
        /// one by value.
        /// </summary>
        public const string HiddenItemsCardConfig = "BINGO_APPLE_CONFIG";

        /// <summary>
        /// Minions names cover a progress-bar config and update, release and step messages, and one
        /// _CONFIRM name each for release, die, collect and progress-bar unlock.
        /// </summary>
        public const string MinionsCardProgressBarConfig = "MINIONS_PROGRESS_BAR_CONFIG";
        public const string MinionsCardProgressBarUpdate = "MINIONS_PROGRESS_BAR_UPDATE";
        public const string MinionsCreatureRelease = "MINIONS_RELEASE";
        public const string MinionsCreaturesStepReceived = "MINIONS_STEP";
        public const string MinionsCreatureReleaseConfirm = "MINIONS_RELEASE_CONFIRM";
        public const string MinionsCreatureDieConfirm = "MINIONS_DIE_CONFIRM";
        public const string MinionsCreatureCollectConfirm = "MINIONS_COLLECT_CONFIRM";
        public const string MinionsProgressBarUnlockConfirm = "MINIONS_PROGRESS_BAR_UNLOCK_CONFIRM";
        /// <summary>
        /// Both communal-symbol values end in _START, while their constant names end in Received.
        /// </summary>
        public const string CommunalSymbolReceived = "COMMUNAL_SYMBOL_EXPERIENCE_START";
        public const string CommunalSymbolCardsEffectReceived = "COMMUNAL_SYMBOL_EFFECT_START";

        //Daub By Color Creature card
        public const string DaubByColorCreatureConfig = "DAUB_BY_COLOR_CONFIG";
        public const string DaubByColorCreatureProgress = "DAUB_BY_COLOR_PROGRESS";
        public const string DaubByColorCreatureState = "DAUB_BY_COLOR_CREATURE_STATE";
        public const string DaubByColorCreatureRelease = "DAUB_BY_COLOR_CREATURE_RELEASE";
        public const string DaubByColorModifierRelease = "DAUB_BY_COLOR_MODIFIER_RELEASE";

        public const string WinningPatternsRequest = "WINNING_PATTERN_REQUEST";
        /// <summary>
        /// The request and the received name differ in value only by the _REQUEST suffix.
        /// </summary>
        public const string WinningPatternsReceived = "WINNING_PATTERN";
        public const string HighlightWinningPatternsReceived = "HIGHLIGHT_WINNING_PATTERN";

        public const string BalloonsAppearanceReceived = "BINGO_BALLOONS_APPEAR";
        public const string BalloonsCollectedRequest = "BINGO_BALLOONS_COLLECT";

        public const string MergeCardConfig = "BINGO_MERGE_CONFIG";
        public const string MergeItemsProgress = "BINGO_MERGE_PROGRESS";

        public const string UserJoinedRoom = "USER_JOINED_ROOM";
        /// <summary>
        /// This value says LEFT, while UserExitedEvent above uses EXITED.
        /// </summary>
        public const string UserExitedRoom = "USER_LEFT_ROOM";

        /// <summary>
        /// Static readonly rather than const, so the 15 entries are built once at type
        /// initialization, and the dictionary is shared and mutable. Looking up an unlisted
        /// PowerUpType with the indexer throws KeyNotFoundException. A duplicate key here would
        /// make type initialization fail on first access to this map. SuperCharger is the only
        /// value in upper snake case, and Treasure and Lightning map to names that differ from
        /// their enum names.
        /// </summary>
        public static readonly Dictionary<PowerUpType, string> PowerupsSfsTypeMap = new Dictionary<PowerUpType, string>
        {
            { PowerUpType.Generic, "powerupGeneric" },
            { PowerUpType.SingleDaub, "powerupSingleDaub" },
            { PowerUpType.DoubleDaub, "powerupDoubleDaub" },
            { PowerUpType.MoneySquare, "powerupMoneySquare" },
            { PowerUpType.InstantWin, "powerupInstantWin" },
            { PowerUpType.Treasure, "powerupTreasureSquare" },
            { PowerUpType.DoubleExperience, "powerupDoubleExperience" },
            { PowerUpType.DoubleWinnings, "powerupDoubleWinnings" },
            { PowerUpType.SuperCharger, "SUPER_CHARGER" },
            { PowerUpType.TripleDaub, "powerupTripleDaub" },
            { PowerUpType.CardShuffle, "powerupCardShuffle" },
            { PowerUpType.ScatterDaub, "powerupScatterDaub" },
            { PowerUpType.WildDaub, "powerupWildDaub" },
            { PowerUpType.Pirate, "powerupPirate" },
            { PowerUpType.Lightning, "powerupLightningBonus" },
        };
    }
}
