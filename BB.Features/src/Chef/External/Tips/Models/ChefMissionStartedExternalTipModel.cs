/*
 * Mission started tip model with no fields beyond the shared chef, duration and tier.
 */
namespace BB.Features.Chef.External.Tips.Models
{
	public class ChefMissionStartedExternalTipModel : ChefExternalTipModel
	{
		public ChefMissionStartedExternalTipModel(int chefId, int showDurationMs, int tierId) : base(chefId, showDurationMs, tierId)
		{ }
	}
}
