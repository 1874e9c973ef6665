/*
 * Immutable chef store benefit option holding a tier id, a percent, and whether it is an extra
 * multiplier.
 */
namespace BB.Features.Models.Rewards
{
	public class ChefStoreBenefitOptionsModel
	{
		public readonly int TierId;
		public readonly int Percent;
		public readonly bool IsExtraMultiplier;

		public ChefStoreBenefitOptionsModel(int tierId, int percent, bool isExtraMultiplier)
		{
			TierId = tierId;
			Percent = percent;
			IsExtraMultiplier = isExtraMultiplier;
		}
	}
}
