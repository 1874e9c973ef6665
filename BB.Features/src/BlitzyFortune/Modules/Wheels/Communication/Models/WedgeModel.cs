/*
 * Describes one wedge of a wheel by its order number, wedge type and promised reward; all fields
 * stay publicly writable.
 */
namespace BB.Features.BlitzyFortune.Modules.Wheels.Communication.Models
{
	internal class WedgeModel
	{
		public int OrderNumber;
		public WedgeType Type;

		public PromisedReward PromisedReward;

		public WedgeModel(int orderNumber,
			WedgeType type,
			PromisedReward reward)
		{
			OrderNumber = orderNumber;
			Type = type;
			PromisedReward = reward;
		}
	}
}
