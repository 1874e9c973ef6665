/*
 * Lists the events that can trigger features, each with an explicit and sparse value, so
 * reordering members keeps every number, and a new member needs a number not yet used.
 * IFeaturedSystemQuery.ByEvents and ExceptTriggers and
 * IFeaturesFetchingSettings.IgnoredFeatureTriggers filter on these values.
 */
namespace BB.Features.FeaturedSystem.Features
{
	public enum EventTrigger
	{
		/// <summary>
		/// Undefined is -1, so default(EventTrigger) is SystemUseOnly (0), not Undefined.
		/// </summary>
		Undefined = -1,
		SystemUseOnly = 0,
		GameInit = 18,
		SlotsOutOfCoins = 19,
		OutOfCredits = 20,
		CitySelect = 29,
		SubscriptionEntry = 39,
		BackToLobby = 40,
		BigWheel = 45,
		DenyOpenGiftCenter = 46,
		DenyOpenBingoPoints = 47,
		NoFriendsPermission = 48,
		OutOfCurrency = 52,
		LoginSuggestion = 56,
		BffBoostUpdate = 58,
		ShadowCardSecondChance = 60,
		EventMapClientUpdate = 76,
		JoinBingoCityRoom = 92,
		QuestCompletionDelivery = 104,
		Inbox = 106,
		/// <summary>
		/// The elite boost triggers step by two: 108, 110 and 112.
		/// </summary>
		EliteBoostPurchaseFirst = 108,
		EliteBoostPurchase = 110,
		EliteBoostFree = 112,
		GameInitPromos = 116,
		RoomUnderMaintenance = 120,
		/// <summary>
		/// The four login prompt triggers also step by two, from 124 to 130.
		/// </summary>
		LoginPromptSync = 124,
		LoginPromptSendGift = 126,
		LoginPromptInviteFriends = 128,
		LoginPromptShare = 130,
		ABTestsFilter = 138,
		AlbumCraftingIsDisabled = 144,
		AlbumIsUnderMaintenance = 147,
		AlbumIsClosed = 148,
		AlbumTrophy = 149,
		OpenMetaChallenge = 164,
		ChefOpen = 167,
		ChefCook = 168,
		DiceMetaChallengeZeroBalance = 178,
		DiceMetaChallengeMissionCompleted = 193,
		BeeLivesPurchase = 202,
		ChefLeaderBoardIsClosed = 210,
		CloseTileStore = 216,
		BuyCardScreen = 217,
		WomenSoccerBuyBooster = 219,
		ChefGardenPageIsOpened = 220,
		ChefGardenPageIsClosed = 221,
		ChefGardenBuyDoubleWatering = 222,
		ChefGardenBuyAutoWatering = 223,
		ChefIngredientNotTradable = 253,
		SyncFriendsSuggestion = 256,
		ChefClose = 278,
		OpenTeams = 284,
		ShowEliteBenefits = 294,
		FacebookLimitedNotification = 295,
		FacebookLimitedInviteNotification = 300,
		FacebookLimitedRequestItemNotification = 301,
	}
}
