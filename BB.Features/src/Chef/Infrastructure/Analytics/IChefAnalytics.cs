namespace BB.Features.Chef.Infrastructure.Analytics
{
	/// <summary>
	/// The cooking feature's analytics as one service: its impressions and its clicks, which
	/// ChefAnalytics routes to the tracker of each.
	/// </summary>
	public interface IChefAnalytics : IChefImpressionsAnalytics, IChefUiClicksAnalytics
	{
	}
}
