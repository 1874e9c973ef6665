/*
 * Garden tip model that adds only a garden tip type to the shared chef, duration and tier fields.
 */
namespace BB.Features.Chef.External.Tips.Models
{
	public class ChefGardenExternalTipModel : ChefExternalTipModel
	{
		public readonly ChefGardenTipType Type;
		public ChefGardenExternalTipModel(ChefGardenTipType type, int chefId, int showDurationMs, int tierId) 
			: base(chefId, showDurationMs, tierId)
		{
			Type = type;
		}
	}
}
