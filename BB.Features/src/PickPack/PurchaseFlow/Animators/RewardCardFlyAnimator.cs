/*
 * Builds a reward card's animation, which makes the card active and then plays a collect step. For
 * points rewards, the balance is updated in the context while the action is being built, before
 * anything plays.
 */
using System.Linq;
using BB.Features.Models.Rewards;
using BB.Features.PickPack.Communication.Models;
using BB.Features.PickPack.Data;
using BB.Features.PickPack.Views;
using BB.Features.PickPack.Views.Packs;
using Monosyne.Actions;

namespace BB.Features.PickPack.PurchaseFlow.Animators
{
	internal class RewardCardFlyAnimator : ICardFlyAnimator
	{
		readonly IPickPackDataContext _context;
		
		public RewardCardFlyAnimator(IPickPackDataContext context)
		{
			_context = context;
		}

		public AbstractAction GetAnimationAction(
			CardModelBase               cardModel,
			IMinigameView               minigameView,
			ICardViewAnimationComponent cardViewAnimationComponent)
		{
			// Only the first skin reward is animated; the cast throws if the model is not a
			// RewardCardModel, and First throws if Skins is empty.
			RewardModel rewardModel = ( (RewardCardModel)cardModel ).Rewards.Skins.First();

			AbstractAction collectAction;
			if (rewardModel.Type == RewardType.PickPackPoints)
			{
				// Balance 100 with an Amount of 25 stores 125 at once, and the collect action
				// animates from the view's balance towards 125.
				int balance = _context.Balance + (int)rewardModel.Amount;
				_context.UpdateBalance(balance);
				collectAction = cardViewAnimationComponent.GetPointsCollectAction(minigameView.Balance, balance);
			}
			else
			{
				collectAction = cardViewAnimationComponent.GetRewardCollectAction();
			}
			
			return new Sequence(
				cardViewAnimationComponent.GetMakeActiveAction(),
				collectAction
			);
		}
	}
}
