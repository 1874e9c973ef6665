namespace BB.Slots.Common.Networking
{
	/// <summary>
	/// Error codes the slot controllers report through ISlotErrorHandler by name; a wheel bonus
	/// that ends with an invalid spin result is reported as the other invalid spin results are.
	/// </summary>
	public static class SlotsErrorCode
	{
		public const int WheelBonusEndFailed = 657;
	}
}
