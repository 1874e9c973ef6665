/*
 * Plays the pack-opening animation and then each revealed card's animation in turn. A factory
 * builds the revealing pack view from the minigame view, card models and pack. The view then runs
 * its collect, fly and land steps. Each card view is matched back to its model and handed to a
 * per-type fly animator. Checks after view creation, after the intro and after every card end the
 * run early as Cancelled. Once the card loop starts, the revealing view is always removed from its
 * parent.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.PickPack.Communication.Dtos.BuyPack;
using BB.Features.PickPack.Communication.Models;
using BB.Features.PickPack.Communication.Models.Pack;
using BB.Features.PickPack.Data;
using BB.Features.PickPack.Factories;
using BB.Features.PickPack.Views;
using BB.Features.PickPack.Views.Packs;
using BB.Features.Utils;
using BB.Assets;
using BB.MonosyneExt.Utils;
using Core;
using Monosyne.Actions;

namespace BB.Features.PickPack.PurchaseFlow.Animators
{
	internal class PickPackPurchasePackFlowAnimator : IPickPackPurchasePackFlowAnimator
	{
		readonly Func< float, IFastForwardManager >            _fastForwardManagerFactory;
		readonly IPickPackRevealingPackViewFactory             _revealingPackViewFactory;
		/// <summary>
		/// Maps a card type to a factory that makes a new animator for each card; only Rewards and
		/// Sticker are registered, so cards of any other type are skipped with no animation.
		/// </summary>
		readonly IDictionary< CardType, Func< ICardFlyAnimator > > _cardFlyAnimatorsFactory;
		readonly IPickPackDataContext                          _context;
		
		public PickPackPurchasePackFlowAnimator(
			IPickPackDataContext                          context,
			Func< float, IFastForwardManager >            fastForwardManagerFactory,
			Func< StickerCardFlyAnimator >                stickerCardFlyAnimatorFactory,
			Func< RewardCardFlyAnimator >                 rewardCardFlyAnimatorFactory,
			IPickPackRevealingPackViewFactory             revealingPackViewFactory
			)
		{
			_context                   = context;
			_fastForwardManagerFactory = fastForwardManagerFactory;
			_revealingPackViewFactory  = revealingPackViewFactory;
			_cardFlyAnimatorsFactory   = new Dictionary< CardType, Func< ICardFlyAnimator > >
			{
				{ CardType.Rewards, rewardCardFlyAnimatorFactory },
				{ CardType.Sticker, stickerCardFlyAnimatorFactory }
			};
		}
		
		/// <summary>
		/// Returns Cancelled if view creation reports cancellation or the token is set after the
		/// intro or after any card; otherwise returns Completed once every card has played.
		/// </summary>
		public async Task< IOperationResult > ShowCardsAsync(IMinigameView                   minigameView,
		                                                     IReadOnlyList< CardModelBase >  cards,
		                                                     PackModelBase                   pack,
		                                                     CancellationToken               token)
		{
			IOperationResult< IRevealingPackView > revealingPackViewResult =
				await _revealingPackViewFactory.CreateAsync(minigameView, cards, pack, token);

			if (revealingPackViewResult.IsCancelled)
			{
				return OperationResult.Cancelled;
			}

			IRevealingPackView revealingPackView = revealingPackViewResult.Result;
			
			// The three steps run one after another on the view's frame pulse, and the cards only
			// start after the pack has landed at the pack-open destination node.
			await new Sequence(
				      revealingPackView.GetCollectAction(),
				      revealingPackView.GetFlyAction(minigameView.PackOpenDestinationNode),
				      revealingPackView.GetLandAction()
			      )
			     .StartActionAsync(minigameView.FramePulse, token);
			
			// This return comes before the try block, so the finally below does not run for it and
			// the revealing view is not removed here.
			if (token.IsCancellationRequested)
			{
				return OperationResult.Cancelled;
			}

			try
			{
				foreach (ICardViewAnimationComponent cardAnimationComponent in revealingPackView.Cards)
				{
					// The card view's Index selects the matching model, so a view with Index 2
					// animates cards[2]; an index outside the list throws.
					CardModelBase card = cards[cardAnimationComponent.Card.Index];

					if (_cardFlyAnimatorsFactory.TryGetValue(card.Type, out Func< ICardFlyAnimator > factory))
					{
						// A new fast-forward manager is built for each card from the config's
						// FastForwardModifier and set on the minigame view; both usings are
						// disposed after that card, in reverse order.
						using (IFastForwardManager fastForwardManager = _fastForwardManagerFactory(_context.Config.FastForwardModifier))
						using (minigameView.SetFastForwardManager(fastForwardManager))
						{
							await factory().GetAnimationAction(card, minigameView, cardAnimationComponent)
							               .StartActionAsync(minigameView.FramePulse, token);
							
							// Returning from inside the usings still disposes them, and the
							// finally then removes the revealing view.
							if (token.IsCancellationRequested)
							{
								return OperationResult.Cancelled;
							}
						}
					}
				}
			}
			finally
			{
				// Runs on completion, on cancellation inside the loop and on any exception thrown
				// by an animation.
				revealingPackView.RemoveFromParent();
			}

			return OperationResult.Completed;
		}
	}
}
