namespace BB.Features.Chef.Popup.Common
{
	public enum ChefCollectMissionRewardsSource
	{
		/// <summary>
		/// Values start at one and there is no zero member, so the default value is unnamed.
		/// </summary>
		FeatureArea = 1,
		Tip = 2
	}
}
