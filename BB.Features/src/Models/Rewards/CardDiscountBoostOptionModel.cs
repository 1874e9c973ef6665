/*
 * Immutable wrapper that carries the game link action for a card discount boost reward option.
 */
using BB.Features.FeaturedSystem.Actions.Model;

namespace BB.Features.Models.Rewards
{
	public class CardDiscountBoostOptionModel
	{
		public readonly GameLinkAction LinkAction;

		public CardDiscountBoostOptionModel(GameLinkAction linkAction)
		{
			LinkAction = linkAction;
		}
	}
}
