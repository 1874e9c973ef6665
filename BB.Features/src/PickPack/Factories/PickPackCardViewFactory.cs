/*
 * Turns the card models of a pick-pack purchase into card views, choosing a builder by model type:
 * reward, new joker, or sticker. Each builder chains a ViewFactoryFlow that creates the main view
 * with the theme name from the shared data context, attaches sub-views, runs setup steps and
 * stamps the card's list position as its Index. A joker view is a frame around a sticker view made
 * by the same sticker builder, so both carry the same Index.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.PickPack.Communication.Models;
using BB.Features.PickPack.Data;
using BB.Features.PickPack.Views;
using BB.Features.PickPack.Views.Cards;
using BB.Features.PickPack.Views.Packs;
using BB.Features.Rewards.Command;
using BB.Features.Utils;
using BB.Utils;
using Core;

namespace BB.Features.PickPack.Factories
{
	/// <summary>
	/// Builds one card view per card model. If any single view fails, the whole set fails.
	/// </summary>
	internal class PickPackCardViewFactory : IPickPackCardViewFactory
	{
		readonly ISetupRewardsComponentCommand _setupRewardsComponentCommand;
		readonly IPickPackViewsFactory         _viewsFactory;
		/// <summary>
		/// Supplies the theme name for every view request and the sticker lookup that yields stage,
		/// rarity and name.
		/// </summary>
		readonly IPickPackDataContext          _context;
		
		public PickPackCardViewFactory(
			ISetupRewardsComponentCommand setupRewardsComponentCommand,
			IPickPackViewsFactory         viewsFactory,
			IPickPackDataContext                     context
			)
		{
			_viewsFactory = viewsFactory;
			_context      = context;
			_setupRewardsComponentCommand = setupRewardsComponentCommand;
		}
		
		/// <summary>
		/// Select is deferred, so no per-card builder runs until ViewsSetHelper enumerates the
		/// sequence.
		/// </summary>
		public Task<IOperationResult< ViewsSet< ICardView > > > CreateViewsAsync(IReadOnlyList<CardModelBase> cards, CancellationToken token)
		{
			// The index given to each card is its position in the cards list; the purchase
			// animator later reads cards by this Index.
			IEnumerable<Task<IOperationResult< ICardView >>> createTasks = cards.Select((card, index) => CreateCardViewAsync(card, index, token));
			return ViewsSetHelper.CreateAllOrDisposeAsync(createTasks, token);
		}

		Task< IOperationResult< ICardView > > CreateCardViewAsync(CardModelBase cardModel, int index, CancellationToken token)
		{
			// The joker case must stay above the general sticker case; otherwise every sticker
			// model would match first and the joker branch could not be reached.
			switch (cardModel)
			{
				case RewardCardModel rewardsCardModel:
					return CreateRewardCardViewAsync(rewardsCardModel, index, token);
				// Only a new joker gets a joker frame around a sticker view; a duplicate joker is
				// built as a plain sticker card.
				case StickerCardModel { IsNew: true, IsJoker: true }  stickerCardModel:
					return CreateJokerCardViewAsync(stickerCardModel, index, token);
				case StickerCardModel stickerCardModel:
					// Task<T> is not covariant in C#, so a sticker-typed result must be converted
					// explicitly to the ICardView result the switch returns.
					return CreateStickerCardViewAsync(stickerCardModel, index, token).AsCovariantAsync<ICardView, IStickerCardView>();
				default:
					// Unknown card types produce an empty result instead of throwing.
					return Task.FromResult(new OperationResult< ICardView >()).AsInterfaceAsync< ICardView >();
			}
		}

		Task< IOperationResult < ICardView > > CreateRewardCardViewAsync(RewardCardModel rewardsCardModel, int index, CancellationToken token)
		{
			// The fly icon is built as a sub-view from the same reward model, and the rewards
			// component is set up with the model's skins before the index is stamped. The label
			// carries the card index, for example "Setup reward card (2)".
			return new ViewFactoryFlow< IRewardCardView >(() => _viewsFactory.CreateRewardCardViewAsync(_context.ThemeName, token), token, $"Setup reward card ({index})")
			      .WithSubItem(() => CreateRewardFlyIconAsync(rewardsCardModel, token), (v, flyView) => { v.AddRewardFlyView(flyView); })
			      .WithTask(v => _setupRewardsComponentCommand.ExecuteAsync(v.RewardsComponent, rewardsCardModel.Rewards.Skins, token))
			      .WithVoid(v => v.Index = index)
			      .RunAsync().AsCovariantAsync< ICardView, IRewardCardView >();
		}
		
		Task< IOperationResult< ICardView > > CreateJokerCardViewAsync(StickerCardModel stickerCardModel, int index, CancellationToken token)
		{
			// The inner sticker view is built with the same index as its joker frame, so the frame
			// and the sticker inside report one list position.
			return new ViewFactoryFlow< IJokerCardView >(() => _viewsFactory.CreateJokerCardViewAsync(_context.ThemeName, token), token, $"Setup joker card ({index})")
			      .WithSubItem(() => CreateStickerCardViewAsync(stickerCardModel, index, token), static (v, sticker) => v.SetStickerCardView(sticker))
			      .WithVoid(v => v.Index = index)
			      .RunAsync().AsCovariantAsync< ICardView, IJokerCardView >();
		}
		
		Task< IOperationResult< IStickerCardView > > CreateStickerCardViewAsync(StickerCardModel stickerCardModel, int index, CancellationToken token)
		{
			// Filled by GetSticker alongside the sticker model; the view request on the next
			// statement uses it to pick the stage's card view.
			int             stageId;
			// stageId is taken from the sticker lookup and chooses which stage's sticker card view
			// is built.
			StickerModel stickerModel = _context.GetSticker(stickerCardModel.StickerId, out stageId);

			// Rarity tokens are added only when the sticker is not new, since only a duplicate
			// flies tokens into the duplicates pack; a new sticker card gets no rarity views.
			return new ViewFactoryFlow< IStickerCardView >(() => _viewsFactory.CreateStickerCardViewAsync(stageId, _context.ThemeName, token), token, $"Setup sticker card ({index})")
			      .WithSubItem(() => _viewsFactory.CreateStickerIconViewAsync(stickerCardModel.StickerId, _context.ThemeName, token), static (v, i) => v.AddIcon(i))
			      .WithSubItem(() => CreateRarityFlyViewAsync(stickerModel.Rarity, token), static (v, i) => v.AddRarityViews(i.Views), condition: () => !stickerCardModel.IsNew)
			      .WithVoid(v => v.SetType(stickerCardModel.ViewType))
			      .WithVoid(v => v.SetRarity(stickerModel.Rarity))
			      .WithVoid(v => v.SetName(stickerModel.Name))
			      .WithVoid(v => v.Index = index)
			      .RunAsync();
		}

		Task<IOperationResult< ViewsSet< IRarityFlyAnimView > > > CreateRarityFlyViewAsync(int rarity, CancellationToken token)
		{
			// Builds one fly view per point of rarity. Example: rarity 3 gives three tokens. If
			// any one fails, all are disposed.
			return ViewsSetHelper.CreateAllOrDisposeAsync(() => _viewsFactory.CreateRarityFlyAnimViewAsync(_context.ThemeName, token), rarity, token);
		}

		Task< IOperationResult< IRewardFlyAnimView > > CreateRewardFlyIconAsync(RewardCardModel rewardCardModel, CancellationToken token)
		{
			// Only the first skin's type decides the fly icon, even when the reward has several
			// skins; First throws if the skins list is empty.
			BB.Features.Models.Rewards.RewardType rewardType = rewardCardModel.Rewards.Skins.First().Type;
			// The rewards component is filled only for types other than Credits and
			// PickPackPoints, while Setup always receives the type.
			return new ViewFactoryFlow< IRewardFlyAnimView >(() => _viewsFactory.CreateRewardFlyAnimViewAsync(_context.ThemeName, token), token, "Create fly anim view")
			       .WithTask(v => _setupRewardsComponentCommand.ExecuteAsync(v.RewardsComponent, rewardCardModel.Rewards.Skins, token), condition: () => rewardType.NotIn(BB.Features.Models.Rewards.RewardType.Credits, BB.Features.Models.Rewards.RewardType.PickPackPoints))
			       .WithVoid(v => v.Setup(rewardType))
			       .RunAsync();
		}
	}
}
