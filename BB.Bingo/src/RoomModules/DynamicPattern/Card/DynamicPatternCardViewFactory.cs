/*
 * Builds the card view for the dynamic pattern room. The card view, loaded from a resolved path,
 * and its background are loaded together; the background is then placed inside the card's
 * background holder. When the info model enables the collected squares bar, a progress bar view is
 * created, sized from the info model and attached to the card. Any cancellation along the way
 * yields an empty result instead of a card.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.Factories;
using BB.Bingo.Common.Session;
using BB.Bingo.RoomBasis.BingoCards.Card;
using BB.Bingo.RoomBasis.BingoCards.Common;
using BB.Bingo.RoomModules.DynamicPattern.Card.Views;
using BB.Bingo.RoomModules.DynamicPattern.Common;
using BB.Features.Resources;
using BB.Features.Resources.Remote;
using BB.Features.Resources.Remote.Models;
using BB.MonosyneExt;
using BB.UnitOfWork;
using Core;
using Ioc.Attributes;
using XLog;
using Monosyne;

namespace BB.Bingo.RoomModules.DynamicPattern.Card
{
	internal class DynamicPatternCardViewFactory : IBingoCardViewsFactory
	{
		private readonly IDynamicPatternPathResolver _pathResolver;
		private readonly ICreateResourceCommand _createResourceCommand;
		private readonly IDynamicPatternInfoProvider _infoProvider;
		private readonly IDynamicPatternViewsFactory _viewsFactory;
		/// <summary>
		/// Background source: the city-specific external asset, with the builtin card object as the
		/// other path handed to the same factory.
		/// </summary>
		private readonly BuiltinIfNoExternalViewFactoryAsync<RemoteResourceContentView> _cardBackgroundViewFactory;

		public DynamicPatternCardViewFactory(
			IBingoSession bingoSession, IDynamicPatternPathResolver pathResolver,
			ICreateResourceCommand createResourceCommand, ContentSystem.IContentProvider contentProvider,
			IDynamicPatternInfoProvider infoProvider, IDynamicPatternViewsFactory viewsFactory)
		{
			_pathResolver = pathResolver;
			_createResourceCommand = createResourceCommand;
			_infoProvider = infoProvider;
			_viewsFactory = viewsFactory;
			// The city id is put into the path, so each city can supply its own card background;
			// for example, city 7 resolves to "dynamic/bingo/city_7/card/card.object".
			_cardBackgroundViewFactory = new BuiltinIfNoExternalViewFactoryAsync<RemoteResourceContentView>(
				$"dynamic/bingo/city_{bingoSession.City.Id}/card/card.object",
				"builtin/bingo/card.object",
				contentProvider,
				createResourceCommand);
		}

		public async Task<IOperationResult<ICardView>> CreateCardViewAsync(BingoCardModel model,
			CancellationToken token)
		{
			// Both loads go to one helper with the same token; if it reports cancellation, neither
			// view is used.
			var result = await TransactionsFacade.CreateAllOrDisposeAsync(
				() => LoadCardViewAsync(token),
				() => LoadCardBackgroundViewAsync(token),
				token);

			if (result.IsCancelled)
				return new OperationResult<ICardView>();

			var cardView = result.Result.Item1;
			var cardBackgroundView = result.Result.Item2;
			// The background becomes a child of the card's holder, so it lives in the card view's
			// hierarchy from here on.
			cardView.CardBackgroundHolder.AddChild(cardBackgroundView);

			// The progress bar is optional and created only after both base views exist, because
			// it is attached to the card view.
			if (_infoProvider.InfoModel.CollectedSquaresBarEnabled)
			{
				var progressBarView = await _viewsFactory.CreateCardProgressBarViewAsync(token);

				if (progressBarView.IsCancelled)
				{
					// Whatever the cancelled progress bar result holds, if anything, is disposed
					// here, since nothing else takes ownership of it.
					progressBarView.Result.DisposeIfNotNull();
					return new OperationResult<ICardView>();
				}

				var view = progressBarView.Result;

				// Max items and capacity both come from the info model; capacity is the number of
				// squares required to finish.
				view.SetProgressBarMaxItemsAmount(_infoProvider.InfoModel.CardProgressBarMaxItemsAmount);
				view.SetProgressBarCapacity(_infoProvider.InfoModel.FinishSquaresRequired);

				cardView.SetProgressBarView(view);
			}

			return new OperationResult<ICardView>(cardView);
		}

		private async Task<IOperationResult<IDynamicPatternCardView>> LoadCardViewAsync(CancellationToken token)
		{
			return await _createResourceCommand.ExecuteAsync<IDynamicPatternCardView>(
				_pathResolver.GetCardViewPath(), DownloadSettings.Default, token);
		}

		private async Task<IOperationResult<RemoteResourceContentView>> LoadCardBackgroundViewAsync(CancellationToken token)
		{
			return await _cardBackgroundViewFactory.CreateAsync(token);
		}
	}
}
