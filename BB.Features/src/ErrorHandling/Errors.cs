/*
 * Holds the integer codes that name client failures and a few other reported events, in groups by
 * feature area, plus two ways to pick a code from other data. Every code is a compile-time int
 * constant, so each caller has the literal value built in and can use it as a switch label;
 * renumbering a code means rebuilding every assembly that reads it. GetCityResourcesLoadErrorCode
 * chooses between two of these constants from a city type. MessagingErrorCodesMap turns
 * messaging-service error kinds into five of the messaging codes. The map is the only shared
 * state, and it is built once when the class is first initialized.
 */
namespace BB.Features.ErrorHandling
{
	/// <summary>
	/// A static class, so it is never instantiated and members are reached as Errors.Name. Const
	/// fields are compiled in as literals wherever they are used, so reading one does not run the
	/// static initializer that builds MessagingErrorCodesMap; only touching that map or calling the
	/// method does.
	/// </summary>
	public static class Errors
	{
		/// <summary>
		/// The only negative code in the class. Any caller that sorts codes or assumes they are
		/// non-negative will see this one first. ReconnectOnWafRejected, further down, is a
		/// separate value at 6300.
		/// </summary>
		public const int WafReject = -21;
		/// <summary>
		/// The ungrouped block from here to WooAcceptFailure runs from 107 to 1000 but is not
		/// sorted; for example, the 651–659 run is declared after 672. Later groups such as
		/// messaging (101–199) and Hax (620) reuse this low range, so search the whole class before
		/// taking a value here.
		/// </summary>
		public const int RoomTerminate = 107;
		public const int RegisterCardsFaildeError = 109;
		public const int CommunicationError = 111;
		public const int IacPurchaseFail = 117;
		public const int TournamentsRedeemFailed = 120;
		/// <summary>
		/// With 192 and 193 here and the messaging codes at 196–199 further down, 194 and 195 are
		/// the only unused values between them.
		/// </summary>
		public const int PressDisabledPowerup = 192;
		public const int BingoRoundFreezeDetected = 193;
		/// <summary>
		/// The 3xx codes in this block are just 303, 316 and 320.
		/// DailyBonusCollectingErrorForMessage at 316 is a separate value from the daily bonus
		/// group, which starts at 50001.
		/// </summary>
		public const int RoomCantConnect = 303;
		public const int DailyBonusCollectingErrorForMessage = 316;
		public const int PhpPurchaseCardsFail = 320;
		/// <summary>
		/// The 4xx codes here run 410 to 461. Values 433 to 436 form the only unbroken run in that
		/// span.
		/// </summary>
		public const int FeatureIsDisabled = 410;
		public const int InsufficientBalance = 426;
		public const int PurchaseAlreadyRedeemed = 429;
		public const int MultipleSessions = 431;
		public const int OutOfRounds = 433;
		public const int UserNotInCity = 434;
		public const int HsTollNotPaid = 435;
		public const int TournamentClosed = 436;
		public const int RoomJoinInviteExpired = 460;
		public const int PreviewCityError = 461;
		/// <summary>
		/// ServerError (500) and ServerFatal (555) bracket the sign-in codes. Those step by ten at
		/// 520, 530 and 540, with 501 and 508 as the two values off that step.
		/// </summary>
		public const int ServerError = 500;
		public const int FacebookLoginError = 501;
		public const int FbTokenSyncError = 508;
		public const int OneConnectLoginError = 520;
		public const int AppleLoginError = 530;
		public const int GuestLoginError = 540;
		public const int ServerFatal = 555;
		/// <summary>
		/// Codes 603 to 634 leave gaps at 604, 608–610, 612, 618, 623–626, 628–629 and 631–632. A
		/// new 6xx code can use one of those only after checking the groups further down, which
		/// also hold 6xx values.
		/// </summary>
		public const int FatalAccountError = 603;
		public const int BadUserData = 605;
		public const int BadStaticData = 606;
		public const int BadLanguageData = 607;
		public const int TournamentEndpointNoData = 611;
		public const int DailySpinError = 613;
		public const int ExclusionListFail = 614;
		public const int BadFriendsResponse = 615;
		public const int MessageNotSent = 616;
		public const int SlotsCantConnect = 617;
		public const int InboxMessageError = 619;
		/// <summary>
		/// Hax (620) and the Hax-prefixed codes 6201–6205 further down are independent literals.
		/// Nothing in the class derives one from another, so changing this value leaves those
		/// unchanged.
		/// </summary>
		public const int Hax = 620;
		public const int SlotsResourcesLoadFail = 621;
		public const int InclusionListFail = 622;
		public const int SlotsScatterError = 627;
		public const int SlotBadEncryptedData = 630;
		public const int BadGraphApiResponse = 633;
		public const int NoFriendsPermissions = 634;
		/// <summary>
		/// 672 is declared apart from its numeric neighbours 671 and 673, which sit a few lines
		/// below, so scanning this block in order does not show the 671–673 run.
		/// </summary>
		public const int ProductDidNotLoad = 672;

		/// <summary>
		/// The 651–659 codes are contiguous with one code per value. RotelleFreeSpinsForeverError,
		/// at 682, shares the prefix but sits outside the run.
		/// </summary>
		public const int RotelleMessagingInfoMissing = 651;
		public const int RotelleSpinTimedOut = 652;
		public const int RotelleMessagingTimeout = 653;
		public const int RotelleProcessEventNoParams = 654;
		public const int RotelleParamsHasNoResponseBody = 655;
		public const int RotelleProcessEventInvalidJson = 656;
		public const int RotelleProcessEventDataMissing = 657;
		public const int RotelleMessagingError = 658;
		public const int RotelleOverlayReelMissing = 659;
		/// <summary>
		/// This line and ProductDidNotLoad above give 671, 672 and 673, so the 67x decade has no
		/// free value between them. 674 to 681 stay unused up to 682.
		/// </summary>
		public const int TournamentDataCalculating = 671;
		public const int TournamentDataExpiredOrNull = 673;
		public const int RotelleFreeSpinsForeverError = 682;
		public const int BadStaticDataVsCityData = 684;
		public const int StoreRetrieving = 689;
		public const int AgeGateFailed = 690;
		public const int RemoveExclusionFailed = 691;
		public const int InstrumentMessageFailed = 692;
		public const int AbnormalRoomExit = 693;
		/// <summary>
		/// 777, 888 and 998 stand alone, with no neighbouring values anywhere in the class.
		/// </summary>
		public const int NotEnoughPowerups = 777;
		public const int ReconnectRequired = 888;
		public const int LoginForbiddenForNonVipUser = 998;
		/// <summary>
		/// 1000 sits directly below the second messaging band, which starts at 1001. Any new value
		/// between 1000 and 1006 would collide.
		/// </summary>
		public const int WooAcceptFailure = 1000;

		// Messaging errors
		public const int MessagingConnectionLost = 101;
		/// <summary>
		/// The messaging group uses two bands: 101–199 here and 1001–1034 below. Within 101–199,
		/// only 101, 102 and 196–199 are taken.
		/// </summary>
		public const int MessagingUserLogout = 102;
		public const int MessagingServerCompromised = 196;
		public const int MessagingConnectionRetry = 197;
		public const int MessagingConnectionResume = 198;
		public const int MessagingTimeout = 199;
		/// <summary>
		/// 1001 to 1006 are contiguous. 1007–1009, 1011, 1015–1019 and 1022–1029 are unused within
		/// the 1001–1034 band.
		/// </summary>
		public const int MessagingShuffleNotEnabled = 1001;
		public const int MessagingPowerupMismatch = 1002;
		public const int MessagingCostMismatch = 1003;
		public const int MessagingInsufficientCoinBalance = 1004;
		public const int MessagingEmptyPowerupList = 1005;
		public const int MessagingInternalServerError = 1006;
		public const int MessagingEventConnectionLost = 1010;
		public const int MessagingDisconnectRoundStartTimeout = 1012;
		public const int MessagingDisconnectTimeoutDelayed = 1013;
		public const int MessagingBallsUpdateDelayed = 1014;
		public const int MessagingCatchToCollectMissed = 1020;
		public const int MessagingCatchToCollectMissedNotRespond = 1021;
		/// <summary>
		/// Codes 1030 to 1034 are the only values MessagingErrorCodesMap returns. Renumbering any
		/// of them changes what the map gives for its enum key without any change to the map
		/// itself.
		/// </summary>
		public const int MessagingConnectionInitFailed = 1030;
		public const int MessagingLoginError = 1031;
		public const int MessagingRoomJoinError = 1032;
		public const int MessagingRoomJoinBadData = 1033;
		public const int MessagingServiceConnectionLost = 1034;

		// Bingo errors
		public const int BingoMainFlowProcessFailed = 1040;
		/// <summary>
		/// The bingo flow codes run 1040–1058 and leave 1048, 1049 and 1051 unused. Because the
		/// messaging band ends at 1034, 1035–1039 are the only free values between the two groups.
		/// </summary>
		public const int BingoMainFlowInvalidTransaction = 1041;
		public const int BingoDisconnectResponseInvalid = 1042;
		public const int BingoDisconnectResponseEmptyOnForfeit = 1043;
		public const int BingoDisconnectResponseEmpty = 1044;
		public const int BingoDisconnectResponseAfterDestroy = 1045;
		public const int BingoDisconnectAlreadyProcessed = 1046;
		public const int BingoRoundInProcess = 1047;
		public const int BingoProcessRoundInvalid = 1050;
		public const int BingoProcessResponseInvalid = 1052;
		public const int BingoProcessResponseEmpty = 1053;
		public const int BingoClaimAlreadyProcessed = 1054;
		public const int BingoRecoveryRefundResponseInvalid = 1055;
		public const int BingoRecoveryInProgress = 1056;
		/// <summary>
		/// 1057 and 1058 end the 1040s bingo run. The class has no value between 1058 and 2100
		/// except 1407, which is declared in the Chef group.
		/// </summary>
		public const int BingoRoundResultsPopupAssetsNotLoaded = 1057;
		public const int BingoRoundResultsRequestCanceledByTimeout = 1058;

		//Album errors
		public const int AlbumGetResourcesError = 2100;
		/// <summary>
		/// The album codes are 2100 and 2102–2104; 2101 is unused.
		/// </summary>
		public const int AlbumGetDataError = 2102;
		public const int AlbumProcessStickerPageError = 2103;
		public const int AlbumRecompleteError = 2104;

		//Chef errors
		public const int ChefStartupError = 2200;
		/// <summary>
		/// The Chef group mainly uses 2200 and 2202–2255, with 2201 and 2218 unused. Chef-prefixed
		/// codes also appear at 1407, 9013 and in the 55xxx block, so a search by the 22xx range
		/// alone misses them.
		/// </summary>
		public const int ChefGetDataError = 2202;
		public const int ChefProcessDishIsSeenError = 2203;
		public const int ChefCookError = 2204;
		public const int ChefProcessInventoryIsSeenError = 2205;
		public const int ChefTipInvalidDataError = 2206;
		public const int ChefDisplayIngredientsCapExceeded = 2207;
		public const int ChefGetTiersDataError = 2208;
		public const int ChefGetTiersBenefitsDataError = 2209;
		public const int ChefCollectHourlyChestError = 2210;
		public const int ChefTooltipImpressionError = 2211;
		public const int ChefCollectPantryPassIngredientsError = 2212;
		public const int ChefCreateTipViewError = 2213;
		public const int ChefGetLeaderBoardsDataError = 2214;
		public const int ChefIngredientShuffleDataError = 2215;
		public const int ChefLeaderBoardImpressionError = 2216;
		public const int ChefGetLeaderBoardsInconsistentDataError = 2217;
		public const int ChefGetGardenError = 2219;
		public const int ChefNavigateError = 2220;
		public const int ChefGetGardenWateringError = 2221;
		public const int ChefPlantSeedError = 2222;
		public const int ChefProcessGardenWateringError = 2223;
		public const int ChefRemoveSeedError = 2224;
		public const int ChefSendImpressionError = 2225;
		public const int ChefOpenError = 2226;
		public const int ChefNavigateToPageError = 2227;
		public const int ChefNavigateBackError = 2228;
		public const int ChefCollectGardenIngredientError = 2229;
		/// <summary>
		/// 2232 is declared before 2230 and 2231, so reading down the list gives a wrong idea of
		/// the next free value. The highest code in this band is 2255, at the end of the group.
		/// </summary>
		public const int ChefCollectAllGardenIngredientsError = 2232;
		public const int ChefGetGardenAutoWateringError = 2230;
		/// <summary>
		/// 1407 lies far outside the 22xx band although it is declared here. A code placed after
		/// this line by value must be checked against 1407 and the 2200s separately.
		/// </summary>
		public const int ChefIngredientNotTradable = 1407;
		/// <summary>
		/// GetUserIngredientsError (2231) and GetActiveRestaurantError (2255) have no Chef prefix
		/// but take values inside the Chef band.
		/// </summary>
		public const int GetUserIngredientsError = 2231;
		public const int ChefCollectMissionRewardsError = 2233;
		public const int ChefTutorialStepError = 2234;
		public const int ChefCookingResourcesDownloadingError = 2235;
		public const int ChefMultipleCookError = 2236;
		public const int ChefGetIngredientPopupDataError = 2237;
		public const int ChefGetIngredientRequestsError = 2238;
		public const int ChefGetFriendsForRequestIngredientError = 2239;
		public const int ChefGetFriendsForSendIngredientError = 2240;
		public const int ChefGetIngredientRequestsCountError = 2241;
		public const int ChefAcceptIngredientRequestError = 2242;
		public const int ChefRequestIngredientFromFriendsError = 2243;
		public const int ChefSendIngredientToFriendsError = 2244;
		public const int ChefDeclineIngredientRequestError = 2245;
		public const int ChefGetAllFriendsIdsError = 2246;
		public const int ChefGetGiftedMeFriendsIdsError = 2247;
		public const int ChefGetCanGetIngredientFriendsIdsError = 2248;
		public const int ChefGetHasIngredientFriendsIdsError = 2249;
		public const int ChefGetIngredientRequestsIndicationError = 2250;
		public const int ChefGetFriendsIGiftedIdsError = 2251;
		public const int ChefDeclineTradeOfferError = 2252;
		public const int ChefAcceptTradeOfferError = 2253;
		public const int ChefCollectPantryPassesIngredientsError = 2254;
		public const int GetActiveRestaurantError = 2255;

		//Stars
		public const int StarsGenericError = 2300;
		/// <summary>
		/// Stars uses 2300 and 2301.
		/// </summary>
		public const int StarsFirstTimeUserExperienceImpressionError = 2301;

		//Memory
		public const int DisposableMemoryLeaksError = 2400;
		/// <summary>
		/// The memory group takes 2400–2402. IneligibleRegistrationError has a different naming
		/// pattern but uses the third value of the same band.
		/// </summary>
		public const int ExternallyOwnedMemoryLeaksError = 2401;
		public const int IneligibleRegistrationError = 2402;

		//Ftue
		public const int FtueStartRoundError = 2501;
		/// <summary>
		/// The small groups from here to NoResponseError each take their own hundred: Ftue
		/// 2501–2504 (2500 unused), payment settings 2601–2602, choose-your-reward 2701–2703, then
		/// the single codes 2800 and 2900.
		/// </summary>
		public const int FtueEndRoundError = 2502;
		public const int FtueGetConfigError = 2503;
		public const int FtueRequestStorePowerUpRewardError = 2504;

		//Payment Settings
		public const int OpenPaymentSettingsError = 2601;
		public const int OpenPaymentSettingsTokenRequestError = 2602;

		//Choose Your Reward
		public const int ChooseYourRewardCreateResourcesError = 2701;
		/// <summary>
		/// Choose-your-reward also has a code at 56001, declared much further down, outside this
		/// 27xx band.
		/// </summary>
		public const int ChooseYourRewardRequestSelectError = 2702;
		public const int ChooseYourRewardGetSelectResponseError = 2703;

		public const int UpdateIdfaTrackingStatusRequestFailed = 2800;

		public const int NoResponseError = 2900;

		/// <summary>
		/// The Hax signature and session codes are 6201–6205 with no gaps. ReconnectOnWafRejected
		/// follows at 6300, a separate hundred.
		/// </summary>
		public const int HaxSignatureServerValidationFailure = 6201;
		public const int HaxSignatureClientValidationFailure = 6202;
		public const int HaxNoUserOrFacebookId = 6203;
		public const int HaxNoSession = 6204;
		public const int RetryRequestOnHaxSignatureServerValidationFailure = 6205;
		public const int ReconnectOnWafRejected = 6300;

		/// <summary>
		/// Error code that determine if the active default featured system features are not loaded
		/// </summary>
		public const int FeaturedSystemResourcesNotLoaded = 6994;

		/// <summary>
		/// Reserved for mock services that do not have any errors
		/// </summary>
		public const int MockServices = 7000;

		/// <summary>
		/// 7100 is the only code between 7001 and 7999.
		/// </summary>
		public const int GameInstrumentationError = 7100;

		/// <summary>
		/// The gifting codes run 8000–8006 and 8008; 8007 is unused.
		/// </summary>
		public const int GiftingInboxGiftExpired = 8000;
		public const int GiftingInboxGiftGenericError = 8001;
		public const int GiftingInboxGiftIneligible = 8002;
		public const int GiftCenterAcceptMessagesError = 8003;
		public const int GiftCenterAcceptMessagesFailed = 8004;
		public const int GiftCenterGetFriendsError = 8005;
		public const int GiftCenterGetMessagesError = 8006;
		public const int GiftCenterSendGiftLimitExceededError = 8008;

		//Incentives
		public const int PostIncentiveError = 8999;
		public const int IncentiveAlreadyRedeemed = 9000;
		public const int IncentiveCriteriaNotMet = 9001;
		public const int IncentiveExpired = 9002;
		public const int IncentiveMaxRecipients = 9003;
		public const int IncentiveNotFound = 9004;
		public const int IncentiveRedemptionCorrupt = 9006;
		public const int IncentiveYourOwn = 9007;
		public const int NotEnoughtItems = 9008;
		public const int SelfIncentive = 9009;
		public const int ItemAlreadyDistributed = 9010;
		public const int IncentiveAlreadyHaveRound = 9011;
		public const int ChefIncentiveSendLimit = 9013;
		public const int IncentiveReceiveLimit = 9014;
		public const int GiftIsNoLongerValid = 9016;
		public const int EmailVerificationWithoutGift = 9017;

		//PaymentFlow
		public const int PaymentFlowUndefinedError = 10000;
		/// <summary>
		/// The payment flow codes run 10000–10023 with no gaps, so the next value for this group is
		/// 10024. The purchase and payment failure codes at 6600–6732 are a separate group declared
		/// further down.
		/// </summary>
		public const int PaymentFlowTransactionNotFound = 10001;
		public const int PaymentFlowUnresolvedProduct = 10002;
		public const int PaymentFlowTransactionOwnerMismatching = 10003;
		public const int PaymentFlowTransactionAlreadyRedeemed = 10004;
		public const int PaymentFlowInvalidTransactionState = 10005;
		public const int PaymentFlowTransactionExpired = 10006;
		public const int PaymentFlowInvalidPayload = 10007;
		public const int PaymentFlowStoreNotAvailable = 10008;
		public const int PaymentFlowStoreError = 10009;
		public const int PaymentFlowInvalidStoreResponse = 10010;
		public const int PaymentFlowPaymentVerifyError = 10011;
		public const int PaymentFlowPaymentAlreadyRedeemed = 10012;
		public const int PaymentFlowPaymentSkuMismatching = 10013;
		public const int PaymentFlowPaymentProductMismatching = 10014;
		public const int PaymentFlowPlayerAwardingError = 10015;
		public const int PaymentFlowPaymentOwnerMismatching = 10016;
		public const int PaymentFlowPaymentProcessPending = 10017;
		public const int PaymentFlowPaymentTransactionMismatching = 10018;
		public const int PaymentFlowInvalidTransactionIdReceipt = 10019;
		public const int PaymentFlowSubscriptionRenewalWillBeProcessedAsynchronously = 10020;
		public const int PaymentFlowAppleSubscriptionTransactionBelongsToAnotherUser = 10021;
		public const int PaymentFlowFacebookPurchaseIsPendingAndWillBeRefunded = 10022;
		public const int PaymentFlowFacebookPurchaseIsPending = 10023;

		//StyleUi
		public const int StyleUiApplyingError = 14800;
		/// <summary>
		/// The StyleUi codes run 14800–14804 with no gaps.
		/// </summary>
		public const int StyleUiDataError = 14801;
		public const int StyleUiScopeDisposedError = 14802;
		public const int StyleUiWarning = 14803;
		public const int StyleUiPreloadingError = 14804;

		//Remote Resources
		public const int RemoteResourcesConfigError = 15000;
		/// <summary>
		/// Codes 15000 to 15015 are contiguous even though they are split under three headings:
		/// remote resources, city resources and infrastructure.
		/// </summary>
		public const int RemoteResourceDownloadError = 15001;

		//Remote resources for cities
		public const int CityResourcesLoadFail = 15002;

		//Infrastructure errors
		public const int RemoteResourceContentError = 15003;
		/// <summary>
		/// CityResourcesLoadFail (15002, just above) is the value GetCityResourcesLoadErrorCode
		/// returns for every city type except Slots.
		/// </summary>
		public const int RemoteResourceMissingBundleError = 15004;
		public const int AssetMapLoadingError = 15005;
		public const int RemoteResourcesMissingFileError = 15006;
		/// <summary>
		/// Not every constant names a failure by value alone. 15007 and 15008 sit in the same
		/// contiguous run as the resource error codes, so a consumer cannot tell them apart by
		/// range.
		/// </summary>
		public const int RemoteResourcesUpdateStarted = 15007;
		public const int RemoteResourcesUpdateSucceeded = 15008;
		public const int RemoteResourcesUpdateTimeout = 15009;
		public const int RemoteResourcesUnregisterError = 15010;
		public const int RemoteResourcesUpdateError = 15011;

		public const int RemoteResourceMissingBundlePerSessionError = 15012;

		/// <summary>
		/// 15013 to 15015 complete the contiguous 150xx run.
		/// </summary>
		public const int SlotInitialSectionsLoadFailed = 15013;

		public const int RemoteResourceDownloadTimeoutError = 15014;

		public const int DefaultResourceExtractError = 15015;

		//Friends
		public const int FriendsGetError = 15100;
		/// <summary>
		/// Friends uses 15100–15102. The following single-code groups each open a new hundred:
		/// 15200, 15300 and 15400.
		/// </summary>
		public const int FriendsInfoError = 15101;
		public const int FriendsInfoV2Error = 15102;

		//Milestones
		public const int ProcessMilestonesError = 15200;

		//Betting Mini Game
		public const int BettingMiniGameError = 15300;

		//Achievements
		public const int ProcessAchievementsError = 15400;

		//Collect bingo points reward.
		public const int AppServerCollectBingoPointsRewardsError = 15501;
		/// <summary>
		/// Bingo points rewards use 15501–15503; 15500 is unused.
		/// </summary>
		public const int ZuulGetBingoPointsError = 15502;
		public const int ZuulCollectBingoPointsRewardsError = 15503;

		//War Chest
		public const int PurchaseDauberError = 15600;
		/// <summary>
		/// The war chest codes are 15600–15603, contiguous.
		/// </summary>
		public const int UpdatePreferencesError = 15601;
		public const int UpdateEquipmentError = 15602;
		public const int UpdateFlagError = 15603;

		//Ixtalor Messages
		public const int IxtalorMessageGameRewardsBadData = 15700;
		/// <summary>
		/// These 157xx codes are separate from the Ixtalor codes at 90000–90020 and 107000–107023;
		/// no value relation links the three bands.
		/// </summary>
		public const int IxtalorMessageBadData = 15701;

		//Featured System
		public const int FeaturedSystemError = 15800;
		/// <summary>
		/// Featured System codes are 15800–15805, then 15820, then 15850–15868, then the messaging
		/// pair 15880–15881. Free values remain at 15806–15819, 15821–15849 and 15869–15879.
		/// </summary>
		public const int FeaturedSystemClientActionError = 15801;
		public const int FeaturedSystemPrepareError = 15802;
		public const int FeaturedSystemBindError = 15803;
		public const int FeaturedSystemExpireFeaturesError = 15804;
		public const int FeaturedSystemUpdateFeaturesError = 15805;
		public const int FeaturedSystemPreloadResourceError = 15820;
		public const int FeaturedSystemInvalidFeatureError = 15850;
		public const int FeaturedSystemInvalidComponentError = 15851;
		public const int FeaturedSystemNotSupportedComponentError = 15852;
		public const int FeaturedSystemLinkActionFeatureNotFoundError = 15853;
		public const int FeaturedSystemLinkActionFeatureNotFoundWithTimeShiftError = 15854;
		public const int FeaturedSystemLinkActionFeatureExpiredError = 15855;
		public const int FeaturedSystemSubmitFormActionFeatureIdDoesNotExistError = 15856;
		public const int FeaturedSystemMultiRewardComponentError = 15857;
		public const int FeaturedSystemNotDisplayedComponentHasForcedVisibleComponentError = 15858;
		public const int FeaturedSystemStyledUiComponentError = 15859;
		public const int FeaturedSystemOverlappedLinkActionFeatureNotFoundError = 15860;
		public const int FeaturedSystemOverlappedLinkActionFeatureNotFoundWithTimeShiftError = 15861;
		public const int FeaturedSystemOverlappedLinkActionFeatureExpiredError = 15862;
		public const int FeaturedSystemCannotLoadExternalSrcError = 15863;
		public const int FeaturedSystemInstantRewardGettingRewardFailed = 15864;

		/// <summary>
		/// 15865 to 15868 continue the run that starts at 15850 without a break, so the next free
		/// value in that run is 15869.
		/// </summary>
		public const int FeaturedSystemGetFeaturesRequestFailed = 15865;
		public const int FeaturedSystemGetFeaturesEmptyResponse = 15866;
		public const int FeaturedSystemGetFeaturesMultipleInfoReceived = 15867;
		public const int FeaturedSystemControlComponentStateNotFoundError = 15868;

		//Featured System Messaging
		public const int FeaturedSystemMessagingFeaturesReceivingError = 15880;
		/// <summary>
		/// 15881 is the highest Featured System code. CheckUpdatesError follows at 15900.
		/// </summary>
		public const int FeaturedSystemMessagingFeaturesNotReceivedError = 15881;

		//Check Updates error
		public const int CheckUpdatesError = 15900;

		/// <summary>
		/// 16000 and 16001 sit under no heading and are followed by the single code 16100.
		/// </summary>
		public const int FeedpostSharingError = 16000;

		public const int FeedpostConnectFeatureIsAbsentError = 16001;

		public const int UnsupportedRewardDestinationError = 16100;

		//Quest
		public const int MapMilestoneObjectiveCollectingError = 16200;
		/// <summary>
		/// These map milestone codes (16200–16204) fall under a Quest heading. A second Quest
		/// heading further down uses 16600–16622, so the two groups that share a heading do not
		/// share a range.
		/// </summary>
		public const int MapMilestoneObjectiveImpressionError = 16201;
		public const int MapMilestoneDataNotAvailableError = 16202;
		public const int MapMilestoneInvalidConfigurationError = 16203;
		public const int MapMilestoneInvalidDeeplinkFormatError = 16204;
		
		//Preview City
		public const int LaunchPreviewCityError = 16300;
		
		//Static Data
		public const int OutdatedStaticDataError = 16301;
		/// <summary>
		/// The 163xx hundred is split between LaunchPreviewCityError (16300) and these two
		/// static-data codes (16301, 16302). More static-data codes appear at 109000–109005.
		/// </summary>
		public const int StaticDataMissingCityError = 16302;

		//City Status Request

		public const int RequestCityStatusError = 16400;

		//Postcard
		public const int PostcardGetDataError = 16500;

		//Quest
		public const int QuestCompleteCannotBeShown = 16600;
		/// <summary>
		/// The quest codes are 16600–16603 and 16620–16622. 16604 to 16619 are unused between the
		/// two runs.
		/// </summary>
		public const int QuestLayoutCannotBeCreated = 16601;
		public const int QuestLayoutCannotBeLoaded = 16602;
		public const int QuestCheckUpdatesError = 16603;
		public const int QuestsLoadResourcesError = 16620;
		public const int QuestsGetScreenViewConfigError = 16621;
		public const int QuestsGetDailyTabDataError = 16622;

		//Game Links
		public const int GameLinksCannotResolveDtoConverterError = 16700;
		/// <summary>
		/// The game links codes run 16700–16703 with no gaps.
		/// </summary>
		public const int GameLinksInvalidDataReceivedError = 16701;
		public const int GameLinksCannotResolveNavigatorError = 16702;
		public const int GameLinksCannotNavigateError = 16703;

		/// <summary>
		/// These purchase codes are numerically between Hax (6201–6300) and 6994, but they are
		/// declared after the 167xx codes. The list order is therefore not numeric, and new
		/// purchase codes must be checked against this block rather than the end of the file. In
		/// this block, 6600, 6603, 6608 and 6619–6622 are taken, then 6630–6635.
		/// </summary>
		public const int PurchaseUnresolvedProduct = 6600;
		public const int PurchaseReceiptAlreadyProcessed = 6603;
		public const int PurchaseLogStatusFailed = 6608;
		public const int PurchaseInitTransactionFailed = 6619;
		public const int UnrecoverableTransactionClosed = 6620;
		public const int ProductBlockedForPurchase = 6621;
		public const int PurchaseVerificationBlockedCauseItBelongsToAnotherUser = 6622;
		public const int PurchasePlatformServiceError = 6630;
		public const int PurchaseServiceUnavailable = 6631;
		public const int PurchaseGetAuthenticationTokenFailed = 6632;
		public const int PurchaseRestrictedError = 6633;
		public const int IacPurchaseCannotBeFulfilled = 6634;
		public const int PaymentFlowPpsGetSessionTokenError = 6635;

		/// <summary>
		/// 6650 is the only value between 6636 and 6699.
		/// </summary>
		public const int PaymentsFetchSubscriptionDetailsError = 6650;

		/// <summary>
		/// The payment failure codes step by decade: 6700–6709 fill every value of the first
		/// decade, verification uses 6720–6721, and redemption uses 6730–6732. 6710 to 6719 are
		/// left unused.
		/// </summary>
		public const int PaymentFailedDuePaymentFlowGeneralError = 6700;
		public const int PaymentFailedDueProductNotAvailableError = 6701;
		public const int PaymentFailedDuePaymentFlowUnrecoverablePurchaseError = 6702;
		public const int PaymentFailedDueServerApiError = 6703;
		public const int PaymentFailedDueBadResponseError = 6704;
		public const int PaymentFailedDueNoResponseError = 6705;
		public const int PaymentFailedDuePaymentFlowError = 6706;
		public const int PaymentFailedDuePaymentFlowUnexpectedError = 6707;
		public const int PaymentFailedDueUnexpectedError = 6708;
		public const int PaymentFailedDueNeedToRecoverOnceMoreError = 6709;

		/// <summary>
		/// Only 6720 and 6721 are taken in this decade; 6722 to 6729 are free.
		/// </summary>
		public const int PaymentFailedOnVerifyDuePostponedVerificationError = 6720;
		public const int PaymentFailedOnVerifyDueUnhandledError = 6721;

		public const int PaymentFailedOnRedeemDueHttpError = 6730;
		public const int PaymentFailedOnRedeemDueUnexpectedHttpError = 6731;
		public const int PaymentFailedOnRedeemDueUnexpectedServerError = 6732;

		// Emoticon
		public const int PurchaseEmoticonError = 17000;

		//Block relation
		public const int BlockUserError = 17001;
		/// <summary>
		/// The block-relation codes start at 17001 directly after the emoticon code 17000, so
		/// 17000–17009 is one unbroken run under two headings.
		/// </summary>
		public const int UnblockUserError = 17002;
		public const int MuteUserError = 17003;
		public const int UnmuteUserError = 17004;
		public const int ReportUserError = 17005;
		public const int GetBlockListError = 17006;
		public const int GetMuteListError = 17007;
		public const int GetRelationStatusError = 17008;
		public const int OpenAdminPageError = 17009;
		
		//Logout
		public const int LogoutError = 18000;

		//Account linking
		public const int LinkAccountConflict = 18100;
		/// <summary>
		/// Account linking uses 18100–18102, one hundred above LogoutError at 18000.
		/// </summary>
		public const int LinkAccountLoginFailed = 18101;
		public const int LinkAccountFailed = 18102;

		//Payload
		public const int SocialNoAuthError = 18200;
		/// <summary>
		/// The payload codes are 18200–18201, followed by the single open-URL code 18500.
		/// </summary>
		public const int SocialUserChangedError = 18201;
		
		//Open Url
		public const int SendOpenUrlError = 18500;
		
		/// <summary>
		/// From here to FirstFrameRenderSpike, each code or small pair takes its own hundred:
		/// 19000, 19200, 19300, 19400–19401, 20000, 20100–20101 and 20200.
		/// </summary>
		public const int BffNewModeImpressionError = 19000;

		public const int GetDynamicConfigError = 19200;

		public const int OutOfCreditsRequestError = 19300;

		public const int AkamaiDownloadInfo = 19400;
		public const int AkamaiServerInfo = 19401;

		public const int TierMultipliersError = 20000;

		public const int CreateViewFailed = 20100;
		
		public const int AssetElementNotFoundError = 20101;
		public const int FirstFrameRenderSpike = 20200;

		// Bingo Game error codes
		public const int CardDuplicateError = 30000;
		/// <summary>
		/// The bingo game codes run from 30000 to 30039 and leave 30011, 30019, 30027 and 30038
		/// unused. The two power-up codes start a new hundred at 30100.
		/// </summary>
		public const int NotBelongToCityCollectionRewardError = 30001;
		public const int NotSelectedBffBundleAtStartRoundError = 30002;
		public const int CityModuleCollectionNullError = 30003;
		public const int PowerupCooldownSecsUpNullError = 30004;
		public const int DaubPowerupCountNullError = 30005;
		public const int DaubPowerupCountSuperChargerNullError = 30006;
		public const int BallsPushStartedTwiceError = 30007;
		public const int BallsPushNotStartedWhenUserInRoundError = 30008;
		public const int BadBingoOnInstantWinError = 30009;
		public const int MultiplyCardsModelsForSingleRoundRecievedError = 30010;
		public const int CardsDataNullAtUpdateError = 30012;
		public const int GemsCardsRequestError = 30013;
		public const int RoundEndedForNonPlayingUserError = 30014;
		public const int InvalidInstantWinError = 30015;
		public const int DuplicatedCardsModelsForSingleRoundRecievedError = 30016;
		public const int SuspiciousInstantWinError = 30017;
		public const int PossibleFreezeError = 30018;
		public const int DuplicatedRewardsModelForSingleRoundRecievedError = 30020;
		public const int CreateCardsTimeout = 30021;
		public const int BingoBallGameTimerFreezeError = 30022;
		public const int ModInvalidDaubedWithPowerupError = 30023;
		public const int BingoEndRoundFlowFailed = 30024;
		public const int InvalidBingoRoundStatesTransition = 30025;
		public const int InvalidUserStatesTransition = 30026;
		public const int GoodBingoCallOutsideRoundError = 30028;
		public const int EndRoundReceivedWithoutStartingError = 30029;
		public const int DuplicatedEventIdsForDifferentEventTypesReceivedError = 30030;
		public const int UnmatchingOfRoundStatesDetectedError = 30031;
		public const int CardsLoadingFailedError = 30032;
		public const int ActiveModuleWasNotActivatedError = 30033;
		public const int RoundConfigMissing = 30034;
		public const int ActiveModuleWasNotCreatedError = 30035;
		public const int CorrectCellModsWasCalledError = 30036;
		public const int ValidDaubUndaubedError = 30037;
		/// <summary>
		/// 30039 is the highest in the 300xx run. It follows 30037 because 30038 is skipped.
		/// </summary>
		public const int SendFastForwardSwitchStateError = 30039;

		public const int PowerUpOperationOnGeneric = 30100;
		/// <summary>
		/// The power-up pair is 30100–30101, one hundred above the bingo game run.
		/// </summary>
		public const int PowerUpNegativeAmount = 30101;

		//Round rank panel
		public const int RoundRankPanelPromoManagerInvalidState = 35008;
		/// <summary>
		/// 35008 to 35032 form one contiguous run even though they fall under five headings (round
		/// rank panel, Savannah, cup of world, minions meta, lightning) plus two untitled codes.
		/// 35000 to 35007 are unused.
		/// </summary>
		public const int HammerDataNotReceivedBeforeRoundStartError = 35009;
		public const int DoorsMinigameTakesTooMuchTimeError = 35010;
		public const int DoorsMinigameViewCreatingError = 35011;

		// Savannah
		public const int CityPreloaderViewCreatingError = 35012;
		public const int DynamicPatternDataNotReceivedBeforeRoundStartError = 35013;
		public const int DynamicPatternDataWasReceivedTwice = 35014;
		public const int DynamicPatternBingoPathNotFound = 35015;
		public const int PirateCardProgressConfigMissed = 35016;
		public const int TwoMetaEventsAreActiveAtTheSameTime = 35017;
		public const int LightningCardConfigsMissed = 35018;
		public const int BigWinStopJackpotWheelError = 35019;
		public const int DynamicPatternConfigError = 35020;

		/// <summary>
		/// 35021 to 35023 continue the 35xxx run without a break between headings.
		/// </summary>
		public const int TriviaQuestionWithoutAnswersError = 35021;
		public const int ThanksgivingMiniGameWheelDataError = 35022;
		public const int DaubAndFillCardConfigsMissed = 35023;

		//Cup of world
		public const int WomenSoccerMinigameError = 35024;
		public const int HiddenItemsCardConfigsMissed = 35025;
		public const int StoryTrailMiniGameError = 35026;
		public const int DaubByColorCreatureConfigMissed = 35027;

		//Minions meta
		public const int MinionsDataNotReceivedBeforeRoundStartError = 35028;
		public const int MergePanelConfigMissed = 35029;

		//Lightning
		public const int LightningBffBundleFlyNodeError = 35030;

		/// <summary>
		/// 35031 and 35032, below, end the 35xxx run; the next free value in it is 35033.
		/// </summary>
		public const int GetBuyBoostFeatureError = 35031;

		public const int ObstacleTrailUpdateCompletionTooltipError = 35032;

		// Link tracker
		public const int LinkTrackerGetInviteFriendsLinkError = 36000;
		/// <summary>
		/// The link tracker codes are 36000–36001. The tournament pair that follows uses
		/// 40000–40001.
		/// </summary>
		public const int LinkTrackerNotifyInviteFriendsOccurredError = 36001;

		//Tournament
		public const int RequestExtraTournamentEntryError = 40000;
		public const int TournamentsRankingsRequestError = 40001;

		//Daily bonus feature errors
		public const int DailyBonusCollectingError = 50001;
		/// <summary>
		/// The daily bonus codes run 50001–50018 with no gaps, starting at 50001 rather than 50000.
		/// </summary>
		public const int DailyBonusCollectingInvalidWheelDataError = 50002;
		public const int DailyBonusSpinError = 50003;
		public const int DailyBonusSpinInvalidWheelDataError = 50004;
		public const int DailyBonusSpinIncorrectSpinStatusError = 50005;
		public const int DailyBonusGetWheelError = 50006;
		public const int DailyBonusGetWheelInvalidWheelDataError = 50007;
		public const int DailyBonusPurchaseError = 50008;
		public const int DailyBonusPurchaseProductError = 50009;
		public const int DailyBonusLoadResourcesError = 50010;
		public const int DailyBonusPrsMaintenanceError = 50011;
		public const int DailyBonusCanNotGetWheelAfterPurchaseError = 50012;
		public const int DailyBonusGetInfoError = 50013;
		public const int DailyBonusInvalidProposeToBuyWheelDataError = 50014;
		public const int DailyBonusPurchaseFailedError = 50015;
		public const int DailyBonusPurchaseCancelledError = 50016;
		public const int DailyBonusNeedRecoveryPurchaseError = 50017;
		public const int DailyBonusUnrecoverablePurchaseError = 50018;

		//Chef errors, which should be send as it
		public const int ChefCookNotEnoughIngredientsError = 55117;
		/// <summary>
		/// The 55xxx Chef codes are four scattered values: 55117, 55273, 55280 and 55313. Together
		/// with 1407, 2200–2255 and 9013, this makes four separate bands that carry Chef-prefixed
		/// codes.
		/// </summary>
		public const int ChefGardenWateringBeforeCooldownError = 55273;
		public const int ChefIngredientShuffleStepNotExistError = 55280;
		public const int ChefAcceptExpiredPromoIngredientRequestError = 55313;

		//ChooseYourReward feature
		public const int ChooseYourRewardSelectNotHappenedError = 56001;

		//Meta Challenge feature
		public const int MetaChallengeLoadResourcesError = 60001;
		/// <summary>
		/// ChooseYourRewardSelectNotHappenedError (56001, just above) is alone in its thousand. The
		/// meta challenge codes run 60001–60011 with no gaps, and they include three Dice-prefixed
		/// codes (60005–60007) apart from the Dice group at 103001–103005.
		/// </summary>
		public const int MetaChallengeDifferentStagesAmountInDataAndAssets = 60002;
		public const int MetaChallengeGetDataError = 60003;
		public const int MetaChallengeSpendPointsError = 60004;
		public const int DiceMetaChallengeGetDataError = 60005;
		public const int DiceMetaDataDoesntMatchSkin = 60006;
		public const int DiceMetaChallengeGetThrowDiceResultError = 60007;
		public const int MetaChallengeRewardsMoreThanPlaceholdersInAssets = 60008;
		public const int MetaChallengeNoPrizeRewardsError = 60009;
		public const int MetaChallengeRewardsOptionsMissed = 60010;
		public const int MetaChallengeCloseError = 60011;

		//Piggy
		public const int PiggyGetDataError = 70001;
		/// <summary>
		/// The piggy codes run 70001–70008 with no gaps.
		/// </summary>
		public const int PiggyLoadResourcesError = 70002;
		public const int PiggyFetchFeatureError = 70003;
		public const int PiggyBindFeatureError = 70004;
		public const int PiggyPurchaseError = 70005;
		public const int PiggyTutorialImpressionError = 70006;
		public const int PiggyCloseImpressionError = 70007;
		public const int PiggyPurchaseImpressionError = 70008;

		//Player tournament
		public const int PlayerTournamentGetDataError = 80001;
		/// <summary>
		/// The player tournament codes run 80001–80006 with no gaps.
		/// </summary>
		public const int PlayerTournamentLoadResourcesError = 80002;
		public const int PlayerTournamentRoundSummaryCreateResourcesError = 80003;
		public const int PlayerTournamentCollectPointsResourcesError = 80004;
		public const int PlayerTournamentProcessRewardsError = 80005;
		public const int PlayerTournamentConfirmLoseError = 80006;

		//Ixtalor error
		public const int IxtalorConnectionError = 90000;
		/// <summary>
		/// The Ixtalor codes are 90000, 90009–90017, 90019 and 90020; 90001–90008 and 90018 are
		/// unused. Adding 17000 to a code here gives its pair in the 107xxx block where that pair
		/// exists: 90015 + 17000 = 107015, IxtalorMessagingDeliveryWrongOrder.
		/// </summary>
		public const int IxtalorMessageDeliveryError = 90009;
		/// <summary>
		/// 90010, 90011, 90014 and 90016 have no partner in the 107xxx block; 107010, 107011,
		/// 107014 and 107016 are not declared.
		/// </summary>
		public const int IxtalorDisconnectionError = 90010;
		public const int IxtalorSessionError = 90011;
		public const int IxtalorReconnectError = 90012;
		public const int IxtalorError = 90013;
		public const int IxtalorWebSocketError = 90014;
		public const int IxtalorDeliveryWrongOrder = 90015;
		public const int IxtalorSessionValidationRequestFailed = 90016;
		public const int IxtalorReconnectUnknownError = 90017;
		public const int IxtalorCommunicationProtocolErrorOccured = 90019;
		public const int IxtalorCommunicationSenderTerminated = 90020;

		//Remote resource bundle initializer error
		public const int RemoteResourceBundlesInitializerPackageHasWrongSizeError = 100001;
		/// <summary>
		/// The bundle initializer codes run 100001–100004. The Appboy-prefixed pair that follows
		/// uses 100101–100102.
		/// </summary>
		public const int RemoteResourceBundlesInitializerPackageIsRemovedError = 100002;
		public const int RemoteResourceBundlesInitializerRemovePackageError = 100003;
		public const int RemoteResourceBundlesInitializerInitializeException = 100004;

		//Appboy error
		public const int AppboyFailedToInitialize = 100101;
		public const int AppboyFailToSetUser = 100102;

		//Joker feature
		public const int JokerExchangeError = 100201;
		/// <summary>
		/// The joker codes run 100201–100204. The single client/server time code takes 100301.
		/// </summary>
		public const int JokerFeatureDisabledError = 100202;
		public const int JokerGetResourcesError = 100203;
		public const int JokerExpiredError = 100204;

		// Client Server Time error
		public const int ClientServerTimeMismatch = 100301;

		// Scratch cards meta challenge feature
		public const int ScratchCardsGetDataError = 100401;
		/// <summary>
		/// The scratch cards codes run 100401–100404.
		/// </summary>
		public const int ScratchCardsSpendError = 100402;
		public const int ScratchCardsTutorialError = 100403;
		public const int ScratchCardsProcessCloseGameError = 100404;

		// Client requirements
		public const int ClientRequirementsRequestError = 100501;
		/// <summary>
		/// The client requirements codes use 100501–100502, and LoginIntoDifferentAccount takes
		/// 100601.
		/// </summary>
		public const int ClientRequirementsDeprecatedVersionError = 100502;

		public const int LoginIntoDifferentAccount = 100601;

		// Store
		public const int StoreCheckUpdateError = 100700;
		/// <summary>
		/// The store codes are 100700–100708 and 100710–100711, then 100713–100715. The 1007xx
		/// hundred also holds freebies at 100730–100736 and coupons at 100760–100761, so check all
		/// three sub-runs before adding a value.
		/// </summary>
		public const int StoreHasNoTiles = 100701;
		public const int StoreCannotLoadAnyFeaturedSystemTiles = 100702;
		public const int StoreHasNoTileLine = 100703;
		public const int StoreImpressionFailed = 100704;
		public const int StoreDiscountIndicationIsInvalid = 100705;
		public const int StoreInfoPopupCreatingFailed = 100706;  
		public const int StoreBalanceCheckUpdateError = 100707;
		public const int StoreHasNotGottenBoughtBoost = 100708;
		public const int StoreCannotLoadStickyAdvertTile = 100710;
		public const int StoreCannotLoadSkinTemplate = 100711;
		public const int StoreAnimationImpressionFailed = 100713;
		public const int StoreOverlayAnimationResourcesFailed = 100714;
		public const int StoreDiscountIndicationIsBroken = 100715;

		/// <summary>
		/// In the freebies run, 100731 and 100733 are unused.
		/// </summary>
		public const int FreebiesTileCreationFailed = 100730;
		public const int FreebiesCollectRewardFailed = 100732;
		public const int FreebiesIsAlreadyCollected = 100734;
		public const int FreebiesIsExpired = 100735;
		public const int FreebiesIncorrectCollectFreebieResponse = 100736;

		public const int CouponSkinCreationFailed = 100760;
		public const int CouponSkinAssetIsEmpty = 100761;

		// Video ads
		public const int VideoAdsLoadVideoFailedWithSdkError = 100801;
		/// <summary>
		/// The video ads codes run 100801–100820 with no gaps. The CCPA codes share the same 1008xx
		/// hundred at 100850–100852.
		/// </summary>
		public const int VideoAdsLoadVideoFailedWithUnexpectedError = 100802;
		public const int VideoAdsShowVideoFailedWithSdkError = 100803;
		public const int VideoAdsShowVideoFailedWithUnexpectedError = 100804;
		public const int VideoAdsGetPlacementsFailedWithSdkError = 100805;
		public const int VideoAdsGetPlacementsFailedWithUnhandledError = 100806;
		public const int VideoAdsGetPlacementsFailedWithMissingConfigurationError = 100807;
		public const int VideoAdsGetPlacementsFailedWithInvalidDataError = 100808;
		public const int VideoAdsShowVideoIsBlockedDueToIncompletePreviousViewFlowError = 100809;
		public const int VideoAdsRewardingFailedMessageReceived = 100810;
		public const int VideoAdsSendInstrumentationFailed = 100811;
		public const int VideoAdsConvertRewardFailed = 100812;
		public const int VideoAdsReceivedPopupForDisabledFeature = 100813;
		public const int VideoAdsGetPlacementsFailedWithInfrastructureError = 100814;
		public const int VideoAdsLoadVideoFailedWithInfrastructureError = 100815;
		public const int VideoAdsShowVideoFailedWithInfrastructureError = 100816;
		public const int VideoAdsTileCreationFailed = 100817;
		public const int VideoAdsTutorialImpressionFailed = 100818;
		public const int VideoAdsReceivedPopupForInactivePlacement = 100819;
		public const int VideoAdsPreloadingVideoFailedWithSdkError = 100820;

		//CCPA
		public const int CcpaLoadResourcesError = 100850;
		public const int CcpaGetPrivacyPolicyError = 100851;
		public const int CcpaSetPrivacyPolicyError = 100852;

		/// <summary>
		/// The top panel widget codes are 100901–100902.
		/// </summary>
		public const int TopPanelWidgetFreebieDecorationCreationFailed = 100901;
		public const int TopPanelWidgetDecorationDataBroken = 100902;

		/// <summary>
		/// The blast codes run 101001–101006, the coloring codes 102001–102008 and the dice codes
		/// 103001–103005, each within its own thousand.
		/// </summary>
		public const int BlastGetDataError = 101001;
		public const int BlastPickCellError = 101002;
		public const int BlastLoadResourcesError = 101003;
		public const int BlastProcessCloseGameError = 101004;
		public const int BlastLoadResourceConfigError = 101005;
		public const int BlastGetOutOfBalanceFeaturesError = 101006;

		// Coloring
		public const int ColoringGetStudioDataError = 102001;
		public const int ColoringGetDrawingDataError = 102002;
		public const int ColoringLoadResourcesError = 102003;
		public const int ColoringSyncDrawingError = 102004;
		public const int ColoringFailedSyncsLimitExceededError = 102005;
		public const int ColoringGetPlayerGalleryError = 102006;
		public const int ColoringGetPlayersError = 102007;
		public const int ColoringCloseStudioError = 102008;

		// Dice
		public const int DiceGetDataError = 103001;
		public const int DiceRollError = 103002;
		public const int DiceCloseError = 103003;
		public const int DiceBoosterError = 103004;
		public const int DiceRoundSummaryRewardsError = 103005;

		//Profile
		public const int ProfileUpdateUserDataError = 104001;
		/// <summary>
		/// The profile codes run 104001–104005. The 104xxx thousand is split by hundreds: relations
		/// 104101–104110, friends center 104201–104205, sync 104301–104307 and map tag
		/// 104400–104401. The map tag group is the one sub-group that starts at 00 rather than 01.
		/// </summary>
		public const int ProfileGetUserDataError = 104002;
		public const int ProfileUpdateEmailError = 104003;
		public const int SetUserProfileDataError = 104004;
		public const int ValidateUserNameError = 104005;

		//Relations
		public const int RelationsCreateInvitationError = 104101;
		public const int RelationsAcceptInvitationError = 104102;
		public const int RelationsDeclineInvitationError = 104103;
		public const int RelationsCancelInvitationError = 104104;
		public const int RelationsUnfriendUserError = 104105;
		public const int RelationsViewUserInvitationError = 104106;
		public const int RelationsAcceptFriendLimitExceededError = 104107;
		public const int RelationsInviteFriendLimitExceededError = 104108;
		public const int RelationsFriendAlreadyAcceptedError = 104109;
		/// <summary>
		/// 104110 is the tenth relations code. The relations hundred has no gap from 104101 to
		/// here.
		/// </summary>
		public const int RelationsFriendShouldUnfriendFirst = 104110;

		//Friends center
		public const int FriendsCenterSearchUserError = 104201;
		public const int FriendsCenterGetFriendListError = 104202;
		public const int FriendsCenterGetPendingInvitationsError = 104203;
		public const int FriendsGetFriendsCenterFeaturesError = 104204;
		public const int FriendsCenterGetRallyFriendsError = 104205;

		//Rally friends
		
		public const int SyncFriendsSendConsentError = 104301;
		/// <summary>
		/// The sync codes run 104301–104307 with no gaps. InternalFriendsOnlyPhaseInactiveError
		/// takes one of them (104304) despite its different prefix.
		/// </summary>
		public const int SyncFriendsGetStatusError = 104302;
		public const int SyncFriendsConsentPhaseInactiveError = 104303;
		public const int InternalFriendsOnlyPhaseInactiveError = 104304;
		public const int SyncFriendsGetFriendToSyncListError = 104305;
		public const int SyncFriendsSyncOperationError = 104306;
		public const int SyncFriendsGetFriendToSyncCountError = 104307;
		
		//Map rally friend tag
		public const int GetMapJoinFriendDataError = 104400;
		public const int SendMapJoinFriendTooltipViewedError = 104401;
		
		
		//VipChat
		public const int VipChatInitializationFailedError = 105001;
		/// <summary>
		/// The VIP chat codes run 105001–105007, and the application update codes run
		/// 106001–106003.
		/// </summary>
		public const int VipChatAccessTokenRequestError = 105002;
		public const int VipChatUnhandledExitCodeError = 105003;
		public const int VipChatNavigationFailedError = 105004;
		public const int VipChatError = 105005;
		public const int VipChatUnhandledSdkError = 105006;
		public const int VipChatUnreadMessageError = 105007;
		
		//Application update
		public const int ApplicationUpdateTokenRequestError = 106001;
		public const int ApplicationUpdateFailedError = 106002;
		public const int ApplicationUpdatePreloadingFailedError = 106003;
		
		//PickPack
		public const int PickPackGetDataError = 107001;
		/// <summary>
		/// The PickPack codes run 107001–107004, inside the 107xxx block that also holds the
		/// Ixtalor messaging pairs. Under the plus-17000 pairing, new Ixtalor codes at 90001–90004
		/// would land on these PickPack values.
		/// </summary>
		public const int PickPackBuyPackError = 107002;
		public const int PickPackBuyPointsError = 107003;
		public const int PickPackCloseError = 107004;
		
		/// <summary>
		/// These pair with the Ixtalor codes from 90000 to 90020 through the same last digits. They add
		/// 107021 to 107023 for connect and decode failures. 107999 is a test message, not a
		/// failure.
		/// </summary>
		public const int IxtalorMessagingConnectionError = 107000;
		/// <summary>
		/// Each value here equals its Ixtalor partner plus 17000; for example, 90009 + 17000 =
		/// 107009.
		/// </summary>
		public const int IxtalorMessagingMessageDeliveryError = 107009;
		public const int IxtalorMessagingReconnectError = 107012;
		public const int IxtalorMessagingError = 107013;
		public const int IxtalorMessagingDeliveryWrongOrder = 107015;
		public const int IxtalorMessagingReconnectUnknownError = 107017;
		public const int IxtalorMessagingCommunicationProtocolErrorOccured = 107019;
		public const int IxtalorMessagingCommunicationSenderTerminated = 107020;
		/// <summary>
		/// 107021 to 107023 have no Ixtalor partner, because 90021 to 90023 are not declared.
		/// </summary>
		public const int IxtalorMessagingConnectionFailed = 107021;
		public const int IxtalorMessagingMessageDecodeError = 107022;
		public const int IxtalorMessagingMessageTypeDecodeError = 107023;
		public const int IxtalorMessagingTestMessage = 107999;

		/// <summary>
		/// 108000 is alone in its thousand.
		/// </summary>
		public const int FrameRateDropError = 108000;

		//Static data
		public const int StaticDataCacheCorrupted = 109000;
		/// <summary>
		/// The static data codes run 109000–109005. The same thousand holds the invalid-response
		/// code at 109050, the login service codes at 109101, 109102 and 109104 (109103 unused),
		/// and the gateway code at 109150.
		/// </summary>
		public const int StaticDataUpdateError = 109001;
		public const int StaticDataVersionVerificationFailed = 109002;
		public const int StaticDataEtagHeaderAbsent = 109003;
		public const int StaticDataEqualEtagHeader = 109004;
		public const int StaticDataNonSuccessStatusCode = 109005;

		public const int InvalidResponseException = 109050;

		// Login Service
		public const int LoginServiceLoginError = 109101;
		public const int LoginServiceRefreshError = 109102;
		public const int LoginServiceLoginNoResponse = 109104;

		//Gateway
		public const int GatewayError = 109150;

		/// <summary>
		/// 110000 and UiActionsRegistrationNotFoundError at 111000 each take a whole thousand
		/// alone.
		/// </summary>
		public const int AuthenticateResponseError = 110000;
		
		//UI Actions
		public const int UiActionsRegistrationNotFoundError = 111000;
		
		//Hidden Objects
		public const int HiddenObjectsGetSagaError = 112000;
		/// <summary>
		/// The hidden objects codes are 112000–112005 plus 112010 for the download code. The bonus
		/// codes use 112500–112502 in the same thousand.
		/// </summary>
		public const int HiddenObjectsCloseSagaError = 112001;
		public const int HiddenObjectsStartLevelRoundError = 112002;
		public const int HiddenObjectsFinishLevelRoundError = 112003;
		public const int HiddenObjectsBuyEventSymbolsError = 112004;
		public const int HiddenObjectsBuyHintsError = 112005;
		public const int HiddenObjectsDownloadResourceError = 112010;

		//Bonuses
		public const int BonusServiceGetBonusesError = 112500;
		public const int BonusesCannotResolveImagesForBonusType = 112501;
		public const int BonusServiceCollectError = 112502;
		
		//PVP
		public const int PvpModuleCreateFailed = 113000;
		/// <summary>
		/// The PVP codes run 113000–113023 with no gaps, so the next value for this group is
		/// 113024.
		/// </summary>
		public const int PvpModuleLoadFailed = 113001;
		public const int PvpModuleUnloadFailed = 113002;
		public const int PvpUnsupportedModuleReceived = 113003;
		public const int PvpInvalidDuelTransition = 113004;
		public const int PvpFailedToCreateView = 113005;
		public const int PvpArenaPurchaseError = 113006;
		public const int PvpInvalidDuelConfig = 113007;
		public const int PvpPowerupsCountMismatch = 113008;
		public const int PvpGetLobbyDataError = 113009;
		public const int PvpConnectionError = 113010;
		public const int PvpProcessDuelResultsError = 113011;
		public const int PvpDownloadMandatoryResourcesError = 113012;
		public const int PvpRetryGetProcessDuelResults = 113013;
		public const int PvpPowerupBalanceMismatch = 113014;
		public const int PvpPowerupFailed = 113015;
		public const int PvpSquareDaubedBeforeBallCalled = 113016;
		public const int PvpDuelConnectionLost = 113017;
		public const int PvpTimerFinishedBeforeRoundFinishedReceived = 113018;
		public const int PvpFailedToGetTutorialConfig = 113019;
		public const int PvpFailedToCreateTutorialView = 113020;
		public const int PvpCompleteTutorialResultsError = 113021;
		public const int PvpCloseError = 113022;
		public const int PvpBuyTicketsError = 113023;

		//Blitzy fortune
		public const int BlitzyFortuneLoadResourcesError = 114000;
		/// <summary>
		/// The blitzy fortune codes are 114000–114003, 114005 and 114006; 114004 is unused.
		/// </summary>
		public const int BlitzyFortuneOpenError = 114001;
		public const int BlitzyFortuneFreeSpinError = 114002;
		public const int BlitzyFortuneWheelCollectFailedError = 114003;
		public const int BlitzyFortuneUnlockEliteInstrumentationFailed = 114005;
		public const int BlitzyFortuneFishGiftCollectFailedError = 114006;
		
		//Encrypted storage
		public const int EncryptedStorageGetError = 115000;
		/// <summary>
		/// The encrypted storage codes run 115000–115003.
		/// </summary>
		public const int EncryptedStorageSetError = 115001;
		public const int EncryptedStorageRemoveError = 115002;
		public const int EncryptedStorageClearError = 115003;
		
		//Craft
		public const int CraftOpenError = 116000;
		/// <summary>
		/// The craft codes are 116000–116002 plus 116010 for the download code, the same offset the
		/// hidden objects group uses at 112010.
		/// </summary>
		public const int CraftSpendPointsError = 116001;
		public const int CraftCloseError = 116002;
		public const int CraftDownloadResourceError = 116010;
		
		//Community popup
		public const int CommunityPopupCannotLoadResourceConfig = 117000;
		
		//Teams
		public const int TeamInviteFriendsError = 118000;
		/// <summary>
		/// The team codes run 118000–118028 with no gaps, including three without an Error suffix
		/// (118025–118027).
		/// </summary>
		public const int SwitchTeamError = 118001;
		public const int JoinTeamError = 118002;
		public const int GetTeamMemberInfoError = 118003;
		public const int RejectTeamUserInviteError = 118004;
		public const int TeamsNotificationsError = 118005;
		public const int GetMyTeamStatusError = 118006;
		public const int GetMyTeamInfoError = 118007;
		public const int CreateTeamError = 118008;
		public const int UpdateTeamError = 118009;
		public const int CancelTeamRequestError = 118010;
		public const int LeaveTeamError = 118011;
		public const int ModerateTextTeamError = 118012;
		public const int InviteFriendsTeamError = 118013;
		public const int FindTeamError = 118014;
		public const int FindMatchingTeamError = 118015;
		public const int GetViewTeamError = 118016;
		public const int GetTeamInvitationsError = 118017;
		public const int GetPendingTeamRequestsError = 118018;
		public const int AcceptUserTeamRequestError = 118019;
		public const int DeclineUserTeamRequestError = 118020;
		public const int TeamViewKickedNotificationError = 118021;
		public const int RemoveTeamMemberError = 118022;
		public const int TeamCreationCostError = 118023;
		public const int GetTeamGameCycleError = 118024;
		public const int GetTeamBadgeIndications = 118025;
		public const int CollectTeamBonuses = 118026;
		public const int GetTeamMilestones = 118027;
		public const int TeamRewardLifecycleError = 118028;

		//Faster progression
		public const int FasterProgressionCollectionItemValidationError = 119000;
		/// <summary>
		/// The faster progression codes are 119000–119001. The market codes run 120000–120006.
		/// </summary>
		public const int FasterProgressionStarsProgressValidationError = 119001;

		// Market
		public const int MarketDownloadResourceError = 120000;
		public const int MarketPurchaseError = 120001;
		public const int MarketConfirmDiscountError = 120002;
		public const int MarketCloseError = 120003;
		public const int MarketGetDataError = 120004;
		public const int MarketConfigurationError = 120005;
		public const int MarketCancelDiscountError = 120006;
		
		//Game Store Discount Cards
		public const int GetCardDiscountError = 121000;
		
		//Collection Puzzle
		public const int GetCollectionPuzzleTierRewardsError = 122000;
		
		//Collection Pass
		public const int CollectionPassInventoryIsEmpty = 123000;
		/// <summary>
		/// The collection pass codes are 123000, 123001 and 123005. Discount cards (121000) and
		/// collection puzzle (122000) each hold one code.
		/// </summary>
		public const int CollectionPassRequestApplyCollectionPassError = 123001;
		public const int CollectionPassTutorialError = 123005;

		//Pick Crab
		public const int PickCrabDownloadResourceError = 130000;
		/// <summary>
		/// The pick crab codes run 130000–130004. 140000, 141000 and 142000–142001 follow.
		/// </summary>
		public const int PickCrabOpenLobbyError = 130001;
		public const int PickCrabStartGameError = 130002;
		public const int PickCrabPickError = 130003;
		public const int PickCrabCloseGameError = 130004;
		
		//Dynamic config
		
		public const int DynamicConfigUpdateError = 140000;
		
		//Special events
		public const int GetActiveSpecialEventsError = 141000;

		public const int CompleteTutorialError = 142000;
		public const int SkipTutorialError = 142001;

		/// <summary>
		/// At 998999 this is the largest code in the class. The next largest is 142001, so nothing
		/// else lies near it.
		/// </summary>
		public const int GameUnderMaintenanceError = 998999;

		/// <summary>
		/// Picks the resource-load failure code for a city from its type. Slots gives
		/// SlotsResourcesLoadFail (621), and every other type gives CityResourcesLoadFail (15002).
		/// It reads two constants, so calling it runs the class's static initializer and builds
		/// MessagingErrorCodesMap.
		/// </summary>
		public static int GetCityResourcesLoadErrorCode(City.Models.CityType cityType)
		{
			// The switch names only Slots. Any other member of CityType, including a value added
			// to the enum later or an integer cast to it that names no member, falls to default.
			switch (cityType)
			{
				case City.Models.CityType.Slots:
					return SlotsResourcesLoadFail;
				// For example, a non-Slots city type lands here and returns 15002. No input makes
				// this method throw.
				default:
					return CityResourcesLoadFail;
			}
		}

		/// <summary>
		/// Translates messaging-service error kinds to codes 1030–1034. It has five entries, and
		/// two of its keys (NoBingoRoomFound, InvalidServerData) go to the room-join codes. The
		/// readonly modifier fixes only the reference, so entries can still be added or replaced
		/// through this public field, and every reader shares the one instance. The indexer throws
		/// KeyNotFoundException for a kind with no entry; TryGetValue returns false instead. The
		/// collection initializer calls Add, so a repeated key would throw on type initialization
		/// and surface as TypeInitializationException on first use of the class.
		/// </summary>
		public static readonly System.Collections.Generic.Dictionary<Messaging.MessagingServiceErrorType, int>
			MessagingErrorCodesMap =
				new System.Collections.Generic.Dictionary<Messaging.MessagingServiceErrorType, int>
				{
					{Messaging.MessagingServiceErrorType.ConnectionInitFailed, MessagingConnectionInitFailed},
					{
						Messaging.MessagingServiceErrorType.MessagingServiceConnectionLost,
						MessagingServiceConnectionLost
					},
					{Messaging.MessagingServiceErrorType.LoginFailed, MessagingLoginError},
					{Messaging.MessagingServiceErrorType.NoBingoRoomFound, MessagingRoomJoinError},
					{Messaging.MessagingServiceErrorType.InvalidServerData, MessagingRoomJoinBadData}
				};
	}
}
