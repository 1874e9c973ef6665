/*
 * Immutable chef extra dish reward option with a percent, a total percent, a duration and an end
 * date, stored unchecked as given.
 */
namespace BB.Features.Models.Rewards
{
	public class ChefExtraDishRewardOptionsModel
	{
		public readonly int Percent;
		public readonly int PercentTotal;
		public readonly long Duration;
		public readonly long EndDate;

		public ChefExtraDishRewardOptionsModel(int percent, int percentTotal, long duration, long endDate)
		{
			Percent = percent;
			PercentTotal = percentTotal;
			Duration = duration;
			EndDate = endDate;
		}
	}
}
