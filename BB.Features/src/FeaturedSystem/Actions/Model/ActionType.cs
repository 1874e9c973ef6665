namespace BB.Features.FeaturedSystem.Actions.Model
{
	/// <summary>
	/// Values are numbered explicitly and the gaps are deliberate; keep them stable because the
	/// numbers match incoming data.
	/// </summary>
	public enum ActionType
	{
		Undefined = 0,
		GameLink = 1,
		ExternalLink = 2,
		JsCall = 3,
		ApiCall = 4,
		Close = 5,
		Reward = 7,
		ProductPurchase = 8,
		Check = 9,
		Link = 10,
		ClientMethod = 11,
		Sequence = 13,
		SubmitForm = 14,
		OverlappedLinkAction = 16,
		InstantReward = 17,

		/// <summary>
		/// Raised on the client when a timer ends, so it sits far away from the server values.
		/// </summary>
		TimeCounterFinished = 1000,

		/// <summary>
		/// A feature's own action that its custom handler takes (BB.Bingo's bee purchase popup closes on
		/// it).
		/// </summary>
		CustomFeature = 1421
	}
}
