namespace BB.Features.Chef.Popup.Common
{
	public enum ChefCollectMissionRewardsSource
	{
		/// <summary>
		/// Values start at one and there is no zero member, so the default value is unnamed.
		/// </summary>
		FeatureArea = 1,
		Tip = 2,
		// The name BB.Bingo's room tip result handler uses for a tip shown in the room.
		TipInRoom = Tip
	}
}
