/*
 * Names integer text ids as compile-time constants, grouped by feature in regions and loosely by
 * numeric band: mostly general text below 200, slots from 200, three-reel and shared text from
 * 300, then bands at 500, 600, 700, 800, 1100, 2000, 3000 and 3100, and one pair at 1000000.
 * Declaration order does not follow value order everywhere, and several numbers inside the bands
 * are left unused. No two constants share a value, but the compiler would not stop a duplicate, so
 * a new id needs its number checked against the whole class. Being const, each value is copied
 * into code compiled against it, so changing one means rebuilding that code.
 */
namespace BB.Features.Communication.StaticData
{
    /// <summary>
    /// Holds only const int fields: no state, no methods and no instances, so nothing here runs at
    /// startup or can change at run time.
    /// </summary>
    public static class TextId
    {
        /// <summary>
        /// Values 1 to 29 run in declaration order. Past this point the next free number is not
        /// always one more than the line above, so search the class by value before adding an id.
        /// </summary>
        public const int BuyCardsHeader = 1;
        public const int XPlayersJoin = 2;
        public const int XPlayerJoin = 3;
        public const int CountdownHeader = 4;
        /// <summary>
        /// Singular and plural forms get separate, adjacent ids here (XSecond 5, XSeconds 6), as do
        /// XBingo/XBingos (9, 10) and XBallLeft/XBallsLeft (12, 13). Each form is its own entry,
        /// not a variant of one id.
        /// </summary>
        public const int XSecond = 5;
        public const int XSeconds = 6;
        public const int RoundEndHeader = 7;
        public const int NewRoundSoon = 8;
        public const int XBingo = 9;
        public const int XBingos = 10;
        public const int CanJoinHeader = 11;
        public const int XBallLeft = 12;
        public const int XBallsLeft = 13;
        public const int WelcomeHeader = 14;
        public const int BuyCardsToPlay = 15;
        public const int Play = 16;
        public const int Payouts = 17;
        public const int CreditsInX = 18;
        public const int Continue = 19;
        public const int Cancel = 20;
        public const int Skip = 21;
        public const int Congrats = 22;
        public const int Help = 23;
        public const int FoundXChests = 24;
        public const int FoundAChest = 25;
        public const int ChestsOpening = 26;
        public const int OutOfKeys = 27;
        public const int OpenAll = 28;
        public const int XRandomPowerups = 29;
        /// <summary>
        /// XKey is declared between 29 and 30 but holds 221, so it is not adjacent to its plural
        /// XKeys (30). The same happens with XPowerup (222) beside XPowerups (84) and with
        /// PopupPowerupStoreTitle (223) beside 31 and 32, which leaves 221 to 223 scattered across
        /// this part of the class.
        /// </summary>
        public const int XKey = 221;
        public const int XKeys = 30;
        public const int PopupPowerupTitle = 31;
        /// <summary>
        /// Holds 223, the last of the three values declared among the low ids. The five-reel region
        /// then uses 224 and 225, right next to it in value.
        /// </summary>
        public const int PopupPowerupStoreTitle = 223;
        public const int PopupPowerupSubHeader = 32;
        public const int PopupKeysTitle = 33;
        public const int PopupKeysSubHeader = 34;
        public const int CurrentInventory = 35;
        public const int PurchasingX = 36;
        public const int MilestoneRewards = 37;
        public const int ChestRewards = 38;
        public const int RoundResults = 39;
        public const int LowKeys = 40;
        public const int LevelUpSubHeader = 41;
        /// <summary>
        /// Value 42 has no constant, since LevelUpSubHeader above is 41 and this is 43. Likewise 45
        /// is skipped between LoginSubHeader (44) and BtnGuest (46).
        /// </summary>
        public const int LoginTitle = 43;
        public const int LoginSubHeader = 44;
        public const int BtnGuest = 46;
        public const int BtnFacebook = 47;
        public const int Merge = 48;
        public const int NoMerge = 49;
        public const int ErrorHeader = 50;
        public const int Update = 51;
        public const int XPlayers = 52;
        public const int LoadingGameData = 53;
        public const int PopupCreditsHeader = 54;
        public const int PopupCreditsSubHeader = 55;
        public const int Buy = 56;
        public const int PopupBuyCoinsHeader = 57;
        public const int PopupBuyCoinsSubHeader = 58;
        public const int PopupConvertCoinsHeader = 59;
        public const int PopupConvertCoinsSubHeader = 60;
        public const int RoundOver = 61;
        public const int Locked = 62;
        public const int UnlockAtLevelX = 63;
        public const int PopupFbLoginMessage = 64;
        public const int PopupFbLogoutMessage = 65;
        public const int FbLoginStatus = 66;
        public const int PopupLogoutTitle = 67;
        public const int PopupLogoutSubHeader = 68;
        public const int XCredits = 69;
        public const int XFree = 70;
        public const int XCoins = 71;
        public const int PopupDailyCreditsTitle = 72;
        public const int PopupDailyCreditsSubHeader = 73;
        public const int BaseDailyCredits = 74;
        public const int DailyCollectionBonus = 75;
        public const int TeammateBonusCredits = 76;
        public const int TotalDailyCreditsEarned = 77;
        public const int CollectAgainHours = 78;
        public const int Collect = 79;
        public const int MaxX = 80;
        public const int PlusXXp = 81;
        public const int PlusX = 82;
        public const int CollectionItem = 83;
        /// <summary>
        /// Holds 222 although it sits just before XPowerups (84), so reading the value off the
        /// neighbouring lines would give the wrong number here.
        /// </summary>
        public const int XPowerup = 222;
        public const int XPowerups = 84;
        public const int LevelUpHeader = 85;
        public const int LevelX = 86;
        public const int CreditsEarned = 87;
        public const int PopupAchievementTitle = 88;
        public const int PopupCollectionItemWon = 89;
        public const int YouWonX = 90;
        public const int PopupTurnInTitle = 91;
        public const int PopupTurnInSubHeader = 92;
        public const int NewFrame = 93;
        public const int Credits = 94;
        public const int DailyCredits = 95;
        public const int NewDauber = 96;
        public const int Coins = 97;
        public const int Keys = 98;
        public const int JoiningX = 99;
        public const int Alert = 100;
        public const int GameInProgress = 101;
        public const int ForfeitRoundMessage = 102;
        public const int GameSummary = 103;
        public const int Powerups = 104;
        public const int Experience = 105;
        public const int Yes = 106;
        public const int No = 107;
        public const int PopupCityUnlockTitle = 108;
        public const int PopupCityUnlockSubHeader = 109;
        public const int Visit = 110;
        public const int YouHaveXOfYItems = 111;
        public const int BtnShare = 112;

        /// <summary>
        /// Numbers 113 and 114 are unused between BtnShare (112) and this id, as are 116 and 119
        /// among the next few. From PostScene (124) to ContactSupport (199) the values run without
        /// gaps.
        /// </summary>
        public const int PaymentApologies = 115;
        public const int BragAboutIt = 117;
        public const int CongratsXPlaceBingo = 118;

        public const int Okay = 120;
        public const int On = 121;
        public const int Off = 122;
        public const int CardSale = 123;

        public const int PostScene = 124;
        public const int NoThanks = 125;
        public const int PlayTutorial = 126;
        public const int SkipTutorial = 127;

        public const int PayoutIn = 128;
        public const int AfterYourLastXPlaysYourBestResultIs = 129;
        public const int AfterYourLastXPlaysYourResultIs = 130;
        public const int PlayAnotherXRoundsToBeatYourScore = 131;
        public const int OnlyTopScoreWillCount = 132;
        public const int ReturnToLobby = 133;
        public const int DailyTournamentResults = 134;
        public const int HighStakesResults = 135;
        public const int RoomClosed = 136;
        public const int PlayAgain = 137;
        public const int NextRoundStartingSoon = 138;
        public const int ResultsForThePreviousRoundCalculating = 139;
        public const int RequestingRounds = 140;
        public const int OutOfRounds = 141;
        public const int Loading = 142;
        public const int YouAlreadyUsedYourRequest = 143;
        public const int YourScore = 144;
        public const int YourRank = 145;
        public const int Unattained = 146;
        public const int TopWinners = 147;
        public const int JustAMoment = 148;
        public const int GiveUsAMomentToCalculateResults = 149;
        public const int Free = 150;
        public const int RoomHasMinimumLevelReq = 151;
        public const int NewX = 152;
        public const int NewCardCostIs = 153;
        public const int NewCardCost = 154;
        public const int YouAreNowLvX01 = 155;
        public const int YouAreNowLvX02 = 156;
        public const int Sale = 157;
        public const int Share = 158;
        public const int YouReceivedAFreeRoundInX = 159;
        public const int PlayNow = 160;
        public const int FreeRoundExpiresInX = 161;
        public const int HereAreWaysToGetMoreX = 162;
        public const int YouRanOutOfX = 163;
        public const int ConvertFromCredits = 164;
        public const int RequestFromFriends = 165;
        public const int PurchaseInStore = 166;
        public const int MustWaitXToRequest = 167;
        public const int JustAMomentExclamation = 168;
        public const int PowerupStoreIsRetrievingData = 169;
        public const int Purchasing = 170;
        public const int ThankYou = 171;
        public const int PlusXTrRewardCredits = 172;
        public const int PlusXTrSocialStatusPoints = 173;
        public const int YourPurchaseIsComplete = 174;
        public const int EliteSubscription = 175;
        public const int CoinsNoExclamation = 176;
        public const int CreditsNoExclamation = 177;
        public const int DaillyTournamentEntry = 178;
        public const int DaillySlotsSpin = 179;
        /// <summary>
        /// PowerUps (180) and Powerups (104) differ only in letter case. C# treats them as two
        /// members, so a wrong capital letter still compiles and yields the other id.
        /// </summary>
        public const int PowerUps = 180;
        public const int XEarlyAccess = 181;
        public const int YourPowerupsHaveBeenAdded = 182;
        public const int PlayBingoBlitz = 183;
        public const int PostingToFacebook = 184;
        public const int ShareNow = 185;
        public const int Sorry = 186;
        public const int YouAlreadyHaveAFreeRound = 187;
        public const int UnlockTheRoomSoYouCanPlayFree = 188;
        public const int PlayYourFreeRound = 189;
        public const int ThanksForBeingElite = 190;
        public const int YouReceivedYourMonthlyRewards = 191;
        public const int YourPointsWillBeAdded = 192;
        public const int OnceTrSocialHasLoaded = 193;
        public const int TournamentRules = 194;
        public const int ChatNow = 195;
        public const int GoToChatOptions = 196;
        public const int Warning = 197;
        public const int ChatCooldownWarning = 198;
        public const int ContactSupport = 199;

        #region Text for FiveReel slots/props
        /// <summary>
        /// The five-reel block runs 200 to 220 without gaps. SlotsFree and SlotsGifted at its end
        /// then take 224 and 225, skipping 221 to 223, which belong to constants declared further
        /// up.
        /// </summary>
        public const int FiveReelSlotsSpin = 200;
        public const int FiveReelSlotsPaytable = 201;
        public const int FiveReelSlotsSelectBet = 202;
        public const int FiveReelSlotsSelectLines = 203;
        public const int FiveReelSlotsBetMax = 204;
        public const int FiveReelSlotsFreeSpins = 205;
        public const int FiveReelSlotsTotalBet = 206;
        public const int FiveReelSlots_5XInfo = 207;
        public const int FiveReelSlotsNumPlayer = 208;
        public const int FiveReelSlotsNumPlayers = 209;
        public const int FiveReelSlotsPaytableInstructions = 210;
        public const int FiveReelSlotsPaytableScatterInfo = 211;
        public const int FiveReelSlotsPaylines = 212;
        public const int FiveReelSlotsYouWon = 213;
        public const int FiveReelSlotsPostcardXp = 214;
        public const int FiveReelSlotsPostcardCoins = 215;
        public const int FiveReelSlotsPostcardWin1 = 216;
        public const int FiveReelSlotsPostcardWin2 = 217;
        public const int FiveReelSlotsScatterPick2 = 218;
        public const int FiveReelSlotsScatterPick1 = 219;
        public const int FiveReelSlotsScatterWinner = 220;
        public const int SlotsFree = 224;
        public const int SlotsGifted = 225;
        #endregion
        #region Slots

        /// <summary>
        /// Values 226 to 239 are unused, and this block runs 240 to 282 in declaration order.
        /// </summary>
        public const int SlotsBonusSpinsTotalBet = 240;
        public const int SlotsBonusSpinsTotalWin = 241;
        public const int SlotsBonusSpinsSpinsLeft = 242;
        public const int SlotsBonusSpinsFreeSpinsAwarded = 243;
        public const int SlotsUiAutoSpin = 244;
        public const int SlotsUiMaxBet = 245;
        public const int SlotsUiPaytable = 246;
        public const int SlotsUiTotalBet = 247;
        public const int SlotsUiWon = 248;
        public const int SlotsUiClassicMaxLines = 249;
        public const int SlotsUiClassicPaytable = 250;
        public const int SlotsUiClassicTotalBet = 251;

        /// <summary>
        /// The numbering continues unbroken across the paytable, scatter, second UI and big wheel
        /// groups. The blank lines between groups are visual only and reserve no numbers.
        /// </summary>
        public const int SlotsPaytableHeaderWild = 252;
        public const int SlotsPaytableHeaderScatter = 253;
        public const int SlotsPaytableHeaderScatterPrize = 254;
        public const int SlotsPaytableDescWild = 255;
        public const int SlotsPaytableDescScatter = 256;
        public const int SlotsPaytableDescScatterPrize = 257;
        public const int SlotsPaytableOfKind = 258;
        public const int SlotsPaytableMixed = 259;

        public const int SlotsScatterCollectAndShare = 260;
        public const int SlotsScatterContinue = 261;
        public const int SlotsScatterCollectOnly = 262;
        public const int SlotsScatterCongratulations = 263;

        public const int SlotsUi2Stop = 264;
        public const int SlotsUi2FreeSpin = 265;
        public const int SlotsUi2Bet = 266;
        public const int SlotsUi2TotalLines = 267;
        public const int SlotsUi2TotalWin = 268;
        public const int SlotsUi2BigWheelRebuyTitle = 269;
        public const int SlotsUi2BigWheelRebuyLeftHeader = 270;
        public const int SlotsUi2BigWheelRebuyRightHeader = 271;
        public const int SlotsUi2BigWheelCollect = 272;
        public const int SlotsUi2BigWheelRerSpin = 273;
        public const int SlotsUi2Spin = 274;
        public const int SlotsU2Paytable = 275;
        public const int SlotsUi2BigWheelPurchase = 276;
        public const int SlotsUi2BigWheelPurchasePural = 277;
        public const int SlotsUi2BigWheelShare = 278;
        public const int SlotsUi2BigWheelBetMore = 279;

        public const int SlotsBigWheelPurchaseTitle = 280;
        public const int SlotsBigWheelPurchase = 281;
        /// <summary>
        /// Holds 282 and is the singular counterpart of SlotsBonusSpinsFreeSpinsAwarded (243),
        /// which is declared far above, so the pair is not adjacent in value.
        /// </summary>
        public const int SlotsBonusSpinsFreeSpinAwarded = 282;
        #endregion
        #region ThreeReelSlot
        /// <summary>
        /// Three-reel ids run 300 to 325 without gaps, and the next region carries straight on from
        /// 326. Regions therefore do not reserve spare numbers for growth.
        /// </summary>
        public const int ThreeReelJackpot = 300;
        public const int ThreeReelCtaDay1 = 301;
        public const int ThreeReelCtaDay2 = 302;
        public const int ThreeReelCtaDay3 = 303;
        public const int ThreeReelCtaDay4 = 304;
        public const int ThreeReelCtaDay5 = 305;
        public const int ThreeReelCtaUnlocks = 306;
        public const int ThreeReelCtaBonus = 307;
        public const int ThreeReelCtaReel = 308;
        public const int ThreeReelCtaHeader = 309;
        public const int ThreeReelCtaCaption = 310;
        public const int ThreeReelCtaButton = 311;
        public const int ThreeReelCountdown = 312;
        public const int ThreeReelButtonSpin = 313;
        public const int ThreeReelButtonPaidSpin = 314;
        public const int ThreeReelButtonFreeSpinRemaining = 315;
        public const int ThreeReelButtonEliteSpinRemaining = 316;
        public const int ThreeReelButtonPaidSpinRemaining = 317;
        public const int ThreeReelButtonBuy = 318;
        public const int ThreeReelDay = 319;
        public const int ThreeReelDays = 320;
        public const int ThreeReelLeft = 321;
        public const int ThreeReelLoading = 322;
        public const int ThreeReelOneMoment = 323;
        public const int ThreeReelGettingPrices = 324;
        public const int ThreeReelTrs = 325;

        #endregion
        #region Generics for Bingo and Slots
        /// <summary>
        /// Starts at 326, directly after ThreeReelTrs (325), and runs unbroken to 353.
        /// </summary>
        public const int Lobby = 326;
        public const int JoinFriends = 327;
        public const int ToXAnyway = 328;
        public const int ToX = 329;
        public const int InX = 330;
        public const int YourFriend = 331;
        public const int XIsNoLongerInY = 332;
        public const int CoinSingle = 333;
        public const int CreditSingle = 334;
        public const int PowerupSingle = 335;
        public const int Request = 336;
        public const int ForFree = 337;
        public const int ThisItemCantBeGifted = 338;
        public const int Welcome = 339;
        public const int ComingSoon = 340;
        public const int ContinueTheAction = 341;
        public const int LearnMore = 342;
        public const int DailyCreditsNoExclamation = 343;
        public const int DailyCoinsNoExclamation = 344;
        public const int TotalRewardsSocial = 345;
        public const int CollectionBonus = 346;
        public const int InviteBonus = 347;
        public const int Elite = 348;
        public const int BaseCredits = 349;
        public const int FindMoreXToEarnY = 350;
        public const int ItemX = 351;
        public const int Convert = 352;
        public const int YouDontHaveEnoughCreditsToConvert = 353;

        #endregion

        /// <summary>
        /// Declared outside any region with 360. The values 354 to 359, between the shared block's
        /// last id (353) and this one, are unused.
        /// </summary>
        public const int EndsInX = 360;
        #region Premium Types & tickets via tickets
        /// <summary>
        /// The 500 band holds only these five ids, 500 to 504.
        /// </summary>
        public const int TrsFooterLoggedIn = 500;
        public const int TrsFooterNotLoggedIn = 501;
        public const int PurchaseCardsSubHeaderNewLobby = 502;
        public const int PurchaseCardsGiftedSubHeader = 503;
        public const int PurchaseCardsSubHeader = 504;
        #endregion
        #region External messages
        /// <summary>
        /// This region runs 600 to 614, then continues at 622 to 625 for the remaining RoundSummary
        /// ids. The values 615 to 621 are taken by the Slots constants declared after them in this
        /// same region.
        /// </summary>
        public const int RoundSummaryButCollectShare = 600;
        public const int RoundSummaryButCollectOnly = 601;
        public const int RoundSummaryRankOrdinalTh = 602;
        public const int RoundSummaryAchievementTitle = 603;
        public const int RoundSummaryCards = 604;
        public const int RoundSummaryCard = 605;
        public const int RoundSummaryPlayed = 606;
        public const int RoundSummaryItemsWon = 607;
        public const int RoundSummaryItemWon = 608;
        public const int RoundSummaryCityUnlocked = 609;
        public const int RoundSummaryReSpinWheel = 610;
        public const int RoundSummaryReSpinWheels = 611;
        public const int RoundSummaryWheelPrizesWon = 612;
        public const int RoundSummaryCardsPlayedTitle = 613;
        public const int RoundSummaryFastForward = 614;
        /// <summary>
        /// The ordinal ids are split: Th is 602 while St, Nd and Rd are 622 to 624, so the four
        /// suffix forms are not a contiguous range.
        /// </summary>
        public const int RoundSummaryRankOrdinalSt = 622;
        public const int RoundSummaryRankOrdinalNd = 623;
        public const int RoundSummaryRankOrdinalRd = 624;
        public const int RoundSummarySlotsUnlocked = 625;

        public const int SlotsPreloaderBtnPlay = 615;
        public const int SlotsPreloaderLoading = 616;
        public const int SlotsBigWheelNotificationTitle = 617;
        public const int SlotsBigWheelNotificationLevel = 618;
        public const int SlotsBigWheelNotificationMsg01 = 619;
        public const int SlotsBigWheelNotificationMsg02 = 620;
        public const int SlotsBigWheelNotificationButton = 621;
        #endregion

        #region ShadowcardShuffle
        /// <summary>
        /// From 700 the numbers run unbroken through this region, the purchase pack (729), the
        /// boost store (730 to 733) and the three ids after it (734 to 736), even though these sit
        /// in different regions.
        /// </summary>
        public const int ShadowcardShuffleHeader = 700;
        public const int ShadowcardShuffleClickBelow = 701;
        public const int ShadowcardShuffleShuffleIn = 702;
        public const int ShadowcardShuffleNoCard = 703;
        public const int ShadowcardShuffleShuffleFree = 704;
        public const int ShadowcardShuffleUseThis = 705;
        public const int ShadowcardShuffleReShuffle = 706;
        public const int ShadowcardShuffleSelectThisCard = 707;
        public const int ShadowcardShuffleSelect = 708;
        public const int ShadowcardShufflePlayThisRound = 709;
        public const int ShadowcardShufflePlayNextRound = 710;
        public const int ShadowcardShuffleAutoShuffle = 711;
        public const int ShadowcardShuffleAlmostHadIt = 712;
        public const int ShadowcardShuffleJustMissed = 713;
        public const int ShadowcardShuffleAnotherChance = 714;
        public const int ShadowcardShuffleGetItFor = 715;
        public const int ShadowcardShuffleVeryLastChance = 716;
        public const int ShadowcardShuffleWantOne = 717;
        public const int ShadowcardShuffleGameInProgress = 718;
        public const int ShadowcardShuffleWantToLeave = 719;
        public const int ShadowcardShuffleCardsActive = 720;
        public const int ShadowcardShuffleOneCardActive = 721;
        public const int ShadowcardShuffle4ActivatesSCS = 722;
        public const int ShadowcardShuffleOptionBelow = 723;
        public const int ShadowcardShuffleAutoShuflleCountdown = 724;
        public const int ShadowcardShuffleShuffle = 725;
        public const int ShadowcardShuffleShuffleInProgress = 726;

        public const int ShadowcardShuffleSaveProgress = 727;

        public const int ShadowcardShuffleSaveShadowcard = 728;
        #endregion
        #region Shadowcard purchase via purchase card
        public const int ShadowcardPurchasePack = 729;
        #endregion
        #region Boost Store
        public const int BoostStoreTitle = 730;
        public const int BoostBuy = 731;
        public const int BoostPending = 732;
        public const int BoostPurchaseDaubAlert = 733;
        #endregion

        public const int ThanksForPlaying = 734;
        public const int LevelDropEndedSubHeader = 735;
        public const int LevelDropEndedMessage = 736;

        #region Elimination
        /// <summary>
        /// The 800 band holds only 800 to 804.
        /// </summary>
        public const int EliminationPickWinner = 800;
        public const int EliminationBack = 801;
        public const int EliminationEliminate = 802;
        public const int EliminationNext = 803;
        public const int EliminationLetsDance = 804;
        #endregion
        #region Chat Feedbacks
        /// <summary>
        /// Chat feedback ids take 1100 to 1102. The underscore names are used as they stand and
        /// have no effect on the values.
        /// </summary>
        public const int WhoopsClickContinue = 1100;
        public const int ErrorGeneral_Title = 1101;
        public const int ErrorGeneral_ChatSlowDown = 1102;
        #endregion

        /// <summary>
        /// The 2000 band starts at 2001. The values 2015 to 2018 are unused, so Error below jumps
        /// from XInvitesAccepted (2014) to 2019. After that, 2020 to 2035 run unbroken, including
        /// the two store ids after the blank line.
        /// </summary>
        public const int Rank = 2001;
        public const int Player = 2002;
        public const int Score = 2003;
        public const int Winnings = 2004;
        public const int TotalPlayersX = 2005;
        public const int HaveSomeX = 2006;
        public const int Whoops = 2007;
        public const int SorryXIsNotGiftable = 2008;
        public const int SorryYouDontHaveXToSend = 2009;
        public const int XSentYouY = 2010;
        public const int YouAlreadySentXToY = 2011;
        public const int AGiftForYou = 2012;
        public const int InviteAccepted = 2013;
        public const int XInvitesAccepted = 2014;
        public const int Error = 2019;

        public const int CreditsXNeedsCredits = 2020;
        public const int XIsLowOnCreditsHelpXSoZ = 2021;
        public const int Her = 2022;
        public const int Him = 2023;
        public const int He = 2024;
        public const int She = 2025;
        public const int XNeedsSomePowerups = 2026;
        public const int XNeedsSomeFriendsToSendYPowerupsHurrySendZ = 2027;
        public const int HelpXNeedsAFreeSpin = 2028;
        public const int XCouldUseASpinSendYOneAndZWillBeHappy = 2029;
        public const int HelpMeOut = 2030;
        public const int XWantsYouToSendYZ = 2031;
        public const int CityUnlockedHeader = 2032;
        public const int CityUnlockedBody = 2033;

        public const int BoostStoreLoadFailed = 2034;
        public const int AnyStoreLoadFailed = 2035;

        #region New Lobby Message Options
        /// <summary>
        /// Lobby and room messages take 3000 to 3017 in three unbroken runs: bingo lobby 3000 to
        /// 3006, slots lobby 3007 to 3012 and slots room 3013 to 3017. The Catalina region carries
        /// on at 3018 through 3025.
        /// </summary>
        public const int NewBingoLobbyMsg00 = 3000;
        public const int NewBingoLobbyMsg01 = 3001;
        public const int NewBingoLobbyMsg02 = 3002;
        public const int NewBingoLobbyMsg03 = 3003;
        public const int NewBingoLobbyMsg04 = 3004;
        public const int NewBingoLobbyMsg05 = 3005;
        public const int NewBingoLobbyMsg06 = 3006;

        public const int NewSlotsLobbyMsg00 = 3007;
        public const int NewSlotsLobbyMsg01 = 3008;
        public const int NewSlotsLobbyMsg02 = 3009;
        public const int NewSlotsLobbyMsg03 = 3010;
        public const int NewSlotsLobbyMsg04 = 3011;
        public const int NewSlotsLobbyMsg05 = 3012;

        public const int NewSlotsRoomMsg00 = 3013;
        public const int NewSlotsRoomMsg01 = 3014;
        public const int NewSlotsRoomMsg02 = 3015;
        public const int NewSlotsRoomMsg03 = 3016;
        public const int NewSlotsRoomMsg04 = 3017;
        #endregion


        #region Catalina Shared Messages
        public const int CatalinaBeginMsg = 3018;
        public const int CatalinaBeginHeader = 3019;
        public const int CatalinaBeginCta = 3020;
        public const int CatalinaItemsLeftMsg = 3021;
        public const int CatalinaItemsLeftHeader = 3022;
        public const int CatalinaLobbyReturnMsg01 = 3023;
        public const int CatalinaLobbyReturnMsg02 = 3024;

        public const int NewBingoBlitzMsg = 3025;
        #endregion

        /// <summary>
        /// Holds 3100 to 3102. The value 3103 is unused, and the run continues at 3104 to 3109 in
        /// the Daily tournaments region, declared below the SecondChance block.
        /// </summary>
        public const int ProgJackpotsEligible = 3100;
        public const int ProgJackpotsGiftedSpinIneligible = 3101;
        public const int ProgJackpotsIncreaseBet = 3102;

        #region SecondChance
        /// <summary>
        /// These two are the only ids above 3109 and sit far beyond every other value; both still
        /// fit easily in an int.
        /// </summary>
        public const int SecondChancePuzzlesMsg = 1000000;
        public const int SecondChancePuzzleMsg = 1000001;
        #endregion

        #region Daily tournaments
        /// <summary>
        /// Picks up at 3104 after ProgJackpotsIncreaseBet (3102), so value order here does not
        /// match the order of the declarations above.
        /// </summary>
        public const int Results = 3104;
        public const int EmptyPastResult = 3105;
        public const int TournamentRoundStartingSoonTitle = 3106;
        public const int TournamentRoundStartingSoonText = 3107;
        public const int RoundsOverTitle = 3108;
        public const int PlanetyFreespinsOverMessage = 3109;
        #endregion
    }
}
