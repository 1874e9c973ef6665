/*
 * Lists feature subtypes with explicit, non-sequential values. The declaration order does not
 * follow the numbers (Boosts at 48 comes before BigWheel at 45 and TournamentEntry at 17), so find
 * a subtype by its value, not its position.
 */
namespace BB.Features.FeaturedSystem.Features
{
	public enum FeatureSubType
	{
		/// <summary>
		/// Undefined is 0, the default value of an unset field.
		/// </summary>
		Undefined = 0,
		Coins = 2,
		Credits = 3,
		PowerUps = 4,
		Boosts = 48,
		BigWheel = 45,
		DailyBonus = 67,
		TournamentEntry = 17,
		Subscription = 24,
		ShadowCard = 104,
		AlbumCraftingCampaignEvent = 107,
		MetaChallengeMaintenance = 111,
		ChefMaintanence = 113,
		ChefWindowClosedPopup = 115,
		ChefPromoBanner = 116,
		ChefIsClosed = 117,
		PlayerTournamentMaintenance = 118,
		PlayerTournamentClosed = 119,
		DiceMetaChallenge = 120,
		PlayerTournamentPopupOpen = 121,
		PlayerTournamentPopupClose = 122,
		PiggyClose = 123,
		PiggyAfterPurchase = 124,
		OutOfCredits = 125,
		PlayerTournamentNotEligible = 126,
		Joker = 128,
		SlotsFreeSpinsForever =  138,
		EndRound =  139,
		SlotsOutOfCoinsExplanation =  140,
		BlastOpen = 141,
		BlastBuyExtraPick = 142,
		BlastRulesInfo = 145,
		LobbyBadgeTileStore = 147,
		OpenTileStore = 153,
		ChefLeaderBordBanner = 160,
		ChefSpecialDishVideo = 162,
		CloseFriendsCenter = 164,
		OpenPowerupTileStore = 165,
		NewFriendsCenterFeature = 166,
		CloseTeams = 167,
		SocialBubble = 169,
	}
}
