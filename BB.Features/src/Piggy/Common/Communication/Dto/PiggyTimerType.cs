namespace BB.Features.Piggy.Common.Communication.Dto
{
	/// <summary> Which timer to show in minigames </summary>
	public enum PiggyTimerType
	{
		/// <summary> Default </summary>
		Undefined,
		PiggyFeature,
		PiggyPromotion,
		PrsCelebration
	}
}
