namespace BB.Features.FeaturedSystem.Features
{
	/// <summary>
	/// Explicit ids that match remote content; the gaps are deliberate.
	/// </summary>
	public enum FeatureType
	{
		Undefined = 0,
		Popup = 1,
		Icon = 2,
		IconPopup = 3,
		ProductStore = 4,
		Action = 5,
		ProductButton = 6,
		AlertSpot = 7,
		PopupDisplay = 8,
		StoreWindow = 9,
		Data = 10,
		GameModule = 11,
		DataComponents = 12,
		PendingPurchase = 13,
		Overlay = 16,
		Inbox = 17,
		Embedded = 18,
		Skin = 22,
		DeepLink = 25,
		HotAirBalloon = 26,
		/// <summary>
		/// The big win wheels' purchase-a-spin features; their remote ids are not known here, so
		/// they are numbered apart.
		/// </summary>
		BigWinWheelsV1PurchaseSpin = 1001,
		BigWinWheelsV2PurchaseSpin = 1002,
		/// <summary>
		/// Scene sits well away from the other values.
		/// </summary>
		Scene = 100
	}
}
