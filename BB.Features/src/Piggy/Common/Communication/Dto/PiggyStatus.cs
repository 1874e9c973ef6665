namespace BB.Features.Piggy.Common.Communication.Dto
{
	/// <summary>
	/// Disabled is 0, so it is the default value.
	/// </summary>
	public enum PiggyStatus
	{
		Disabled,
		Locked,
		Active,
		Maxed,
		// older names: TopPanel's PiggyWidgetController reads Regular/Promo
		Regular = Active,
		Promo = Maxed,
		// older names: BB.App's FaceliftPiggyWidgetController reads None/Inactive/Collecting/Completed
		None = Disabled,
		Inactive = Locked,
		Collecting = Active,
		Completed = Maxed,
		// older names: BB.Bingo's PiggyBingoInfoConverter reads Unknown/MaxedOut
		Unknown = Disabled,
		MaxedOut = Maxed
	}
}
