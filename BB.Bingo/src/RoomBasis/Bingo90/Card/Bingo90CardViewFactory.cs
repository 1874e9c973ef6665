/*
 * Builds the view for one Bingo90 card from a BingoCardModel. The card view and its background are
 * loaded together, the background from a path keyed by the session's city id with a builtin path
 * also given. The background is then attached and the cells are set up. A bingo button is loaded
 * and set only when the room is not auto-bingo. Every cancellation ends in an empty
 * OperationResult, and views loaded before it are disposed rather than returned.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.Factories;
using BB.Bingo.Common.Session;
using BB.Bingo.RoomBasis.Bingo90.Card.Views;
using BB.Bingo.RoomBasis.Bingo90.Common;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.BingoCards.Card.BingoButton;
using BB.Bingo.RoomBasis.BingoCards.Common;
using BB.Features.Resources;
using BB.Features.Resources.Remote;
using BB.Features.Resources.Remote.Models;
using BB.UnitOfWork;
using ContentSystem;
using Core;
using Core.Utils;

namespace BB.Bingo.RoomBasis.Bingo90.Card
{
	internal class Bingo90CardViewFactory : IBingoCardViewsFactory
	{
		private readonly IBingoCardsPathResolver _bingoCardsPathResolver;
		private readonly ICreateResourceCommand _createResourceCommand;
		private readonly IBingoCardsInfoProvider _bingoCardsInfoProvider;
		private readonly IBingo90PathResolver _bingo90PathResolver;
		private readonly BuiltinIfNoExternalViewFactoryAsync<RemoteResourceContentView> _cardBackgroundViewFactory;

		public Bingo90CardViewFactory(
			IBingoSession bingoSession,
			IBingoCardsPathResolver bingoCardsPathResolver,
			ICreateResourceCommand createResourceCommand,
			IContentProvider contentProvider,
			IBingoCardsInfoProvider bingoCardsInfoProvider,
			IBingo90PathResolver bingo90PathResolver)
		{
			_bingoCardsPathResolver = bingoCardsPathResolver;
			_createResourceCommand = createResourceCommand;
			_bingoCardsInfoProvider = bingoCardsInfoProvider;
			_bingo90PathResolver = bingo90PathResolver;
			// This is built once per factory, so the session's city id at construction time
			// decides the dynamic path.
			_cardBackgroundViewFactory = new BuiltinIfNoExternalViewFactoryAsync<RemoteResourceContentView>(
				$"dynamic/bingo/city_{bingoSession.City.Id}/card/card.object",
				"builtin/bingo/card.object",
				contentProvider,
				createResourceCommand);
		}

		public async Task<IOperationResult<ICardView>> CreateCardViewAsync(BingoCardModel model, CancellationToken token)
		{
			// Both loads go through TransactionsFacade as one operation, and the code below reads
			// Result only after ruling out cancellation.
			OperationResult<(IBingo90CardView cardView, RemoteResourceContentView background)> result =
				await TransactionsFacade.CreateAllOrDisposeAsync<IBingo90CardView, RemoteResourceContentView>(
					() => LoadCardViewAsync(token),
					() => LoadCardBackgroundViewAsync(token),
					token);

			if (result.IsCancelled)
			{
				return new OperationResult<ICardView>();
			}

			(IBingo90CardView cardView, RemoteResourceContentView background) = result.Result;

			cardView.CardBackgroundHolder.AddChild(background);
			cardView.SetupCells(model.Cells);

			// In auto-bingo rooms the card gets no bingo button at all.
			if (!_bingoCardsInfoProvider.IsAutoBingo)
			{
				OperationResult<IBingoButtonView> bingoButtonResult = await LoadBingoButtonViewAsync(
					model,
					token);
				// A cancelled button load leaves the already built card view unreturned, so it is
				// disposed here.
				if (bingoButtonResult.IsCancelled)
				{
					cardView.Dispose();
					return new OperationResult<ICardView>();
				}

				cardView.SetBingoButton(bingoButtonResult.Result);
			}

			return new OperationResult<ICardView>(cardView);
		}

		private Task<OperationResult<IBingo90CardView>> LoadCardViewAsync(CancellationToken token)
		{
			string resourcePath = _bingo90PathResolver.ResolveCardViewPath();
			return _createResourceCommand.ExecuteAsync<IBingo90CardView>(resourcePath, DownloadSettings.Default, token);
		}

		private Task<OperationResult<RemoteResourceContentView>> LoadCardBackgroundViewAsync(CancellationToken token)
		{
			return _cardBackgroundViewFactory.CreateAsync(token);
		}

		private async Task<OperationResult<IBingoButtonView>> LoadBingoButtonViewAsync(BingoCardModel model, CancellationToken token)
		{
			string resourcePath = _bingoCardsPathResolver.ResolveBingoButtonPath(model);
			OperationResult<IBingoButtonView> result = await _createResourceCommand.ExecuteAsync<IBingoButtonView>(resourcePath, DownloadSettings.Default, token);
			if (result.IsCancelled)
			{
				return result;
			}

			// If the token was cancelled after the load finished without cancellation, the loaded
			// button is disposed here. An empty result is then returned, which CreateCardViewAsync
			// treats like a cancelled one.
			if (token.IsCancellationRequested)
			{
				result.Result.Dispose();
				return new OperationResult<IBingoButtonView>();
			}

			return result;
		}
	}
}
