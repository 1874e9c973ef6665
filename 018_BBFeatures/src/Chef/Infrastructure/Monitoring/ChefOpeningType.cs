namespace BB.Features.Chef.Infrastructure.Monitoring
{
	public enum ChefOpeningType
	{
		/// <summary>
		/// InsteadOfMap is zero, the default for an unset opening type.
		/// </summary>
		InsteadOfMap = 0,
		RegularPopup = 1
	}
}
