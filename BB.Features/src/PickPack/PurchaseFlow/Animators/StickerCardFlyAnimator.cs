/*
 * Builds a sticker card's animation, which depends on whether the sticker is new. A new sticker
 * flies to its stage indicator, and that indicator's progress bar then grows. A duplicate feeds
 * the first pack with a Duplicates purchase type. That pack view is moved under a reveal
 * placeholder while it plays and restored afterwards. GetRarityFlyActions sends the card's rarity
 * views to the pack in staggered flights.
 */
using System.Collections.Generic;
using System.Linq;
using BB.Assets;
using BB.Features.PickPack.Communication.Models;
using BB.Features.PickPack.Communication.Models.Pack;
using BB.Features.PickPack.Data;
using BB.Features.PickPack.Views;
using BB.Features.PickPack.Views.Cards;
using BB.Features.PickPack.Views.Packs;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Actions.Interval;
using Monosyne.Scene.V3;
using Monosyne.Utils.Tweeners;

namespace BB.Features.PickPack.PurchaseFlow.Animators
{
	internal class StickerCardFlyAnimator : ICardFlyAnimator
	{
		readonly IPickPackDataContext _context;
		
		public StickerCardFlyAnimator(IPickPackDataContext context)
		{
			_context = context;
		}

		public AbstractAction GetAnimationAction(
			CardModelBase               cardModel,
			IMinigameView               minigameView,
			ICardViewAnimationComponent cardViewAnimationComponent)
		{
			var stickerCardModel = (StickerCardModel)cardModel;
			// New stickers look up their indicator by UpdatedStageProgress.Id; a missing id fails
			// here, while the action is being built.
			if (stickerCardModel.IsNew)
			{
				IStageIndicatorView stageIndicatorView = minigameView.StageIndicators[stickerCardModel.UpdatedStageProgress.Id];

				return new Sequence(
					cardViewAnimationComponent.GetMakeActiveAction(),
					cardViewAnimationComponent.GetStickerCollectAction(stickerCardModel.IsJoker),
					minigameView.GetShowStageIndicatorsAction(),
					cardViewAnimationComponent.GetStickerHideAction(stickerCardModel.IsJoker, stageIndicatorView.Content),
					stageIndicatorView.GetCollectAction(),
					new Parallel(
						new FuncAction(minigameView.SoundPlayer.PlayBarIncreaseSound, once: true),
						stageIndicatorView.GetUpdateProgressAction(stickerCardModel.UpdatedStageProgress)
					),
					minigameView.GetHideStageIndicatorsAction()
				);
			}
			else
			{
				// Takes the first pack with the Duplicates purchase type; First throws if the
				// context holds no such pack.
				DuplicatesPackModel duplicatesPackModel = (DuplicatesPackModel)_context.Packs.First(p => p.PurchaseType == Communication.Dtos.GetData.Pack.PackPurchaseType.Duplicates);
				IPackView duplicatesPackView = minigameView.Packs[duplicatesPackModel.Id];

				ContainerNode showPackPlaceholder = minigameView.GetPackRevealPlaceholder(duplicatesPackModel.Id);
				// Shared by the first and the later FuncAction: set when the sequence starts
				// playing, then disposed after the hide step to put the pack content back under
				// its former parent.
				System.IDisposable swapParentSavingPositionDispose = null;
				
				// The pack is moved and shown first, so the rarity flights and bar sound play on a
				// visible pack before it is hidden again.
				return new Sequence(
					new FuncAction(
						() => swapParentSavingPositionDispose =
						(  (IContentView)duplicatesPackView ).Content.SwapParentSavingPosition(showPackPlaceholder),
						once: true),
					cardViewAnimationComponent.GetMakeActiveAction(),
					duplicatesPackView.GetShowAction(),
					cardViewAnimationComponent.GetDuplicateCollectAction(),
					new Parallel(
						GetRarityFlyActions(stickerCardModel, cardViewAnimationComponent, duplicatesPackView),
						new FuncAction(minigameView.SoundPlayer.PlayBarIncreaseSound, once: true)
					),
					cardViewAnimationComponent.GetDuplicateHideAction(),
					duplicatesPackView.GetHideAction(),
					new FuncAction(() => swapParentSavingPositionDispose?.Dispose(), once: true),
					new FuncAction(
						() => duplicatesPackView.UpdateProgress(stickerCardModel.UpdatedDuplicatePack?.Current,
						                                        stickerCardModel.UpdatedDuplicatePack?.Max),
						once: true)
				);
			}
		}

		AbstractAction GetRarityFlyActions(
			StickerCardModel            stickerCardModel,
			ICardViewAnimationComponent cardViewAnimationComponent, 
			IPackView                   duplicatesPackView)
		{
			var stickerCardView = (IStickerCardView)cardViewAnimationComponent.Card;
			IReadOnlyList< IRarityFlyAnimView > views = stickerCardView.RarityViews;

			var actions = new List< AbstractAction >();

			// Each flight waits one more RarityFlyDelayMs than the last; with three views and a
			// delay of 100, flights start at 0, 100 and 200 ms.
			int delay = 0;
			// Runs alongside the flights and is timed from the first view's fly duration, so
			// RarityViews must not be empty; a null UpdatedDuplicatePack passes a null current
			// value.
			actions.Add(duplicatesPackView.GetProgressUpdatedAction(
				stickerCardModel.UpdatedDuplicatePack?.Current,
				views.First().FlyDurationMs,
				_context.Config.UpdateDuplicateProgressBarDurationMs));
			
			for (int i = 0; i < views.Count; i++)
			{
				IRarityFlyAnimView view = views[i];

				AbstractIntervalAction flyAction = view.GetFlyAction();
				// The move lasts exactly as long as the fly action, so the view reaches the pack's
				// RarityDestinationNode as the fly effect ends.
				InterpolateIntervalAction< Vector2D > moveAction =
					new MoveFromToObjectAction(view.Content, view.Content.Parent, duplicatesPackView.RarityDestinationNode)
					   .WithInterpolateFunction(Vector2D.LinearInterpolationDelegate)
					   .WithTimeFunction(Linear.LinearOnUnitIntervalDelegate)
					   .WithDuration(flyAction.DurationInMilliseconds);

				Sequence action = new Sequence(
					new EmptyIntervalAction(delay),
					new Parallel(
						flyAction,
						moveAction
					),
					new Parallel(
						view.GetLandAction(),
						duplicatesPackView.GetRarityLandAction(views.Count)
					)
				);

				actions.Add(action);
				
				delay += _context.Config.RarityFlyDelayMs;
			}
			
			// All flights and the progress bar update run together, and the result finishes when
			// the longest of them ends.
			return new Parallel(actions);
		}
	}
}
