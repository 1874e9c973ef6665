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
		Maxed
	}
}
