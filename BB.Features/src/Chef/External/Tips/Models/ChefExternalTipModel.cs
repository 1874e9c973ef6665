/*
 * Immutable base for chef tip models, holding chef id, tier id and the show duration in
 * milliseconds that the tip controller's timer uses.
 */
namespace BB.Features.Chef.External.Tips.Models
{
	public abstract class  ChefExternalTipModel
	{
		public readonly int TierId;
		public readonly int ChefId;
		public readonly int ShowDurationMs;
		
		protected ChefExternalTipModel(int chefId, int showDurationMs, int tierId)
		{
			ChefId = chefId;
			ShowDurationMs = showDurationMs;
			TierId = tierId;
		}
	}
}
