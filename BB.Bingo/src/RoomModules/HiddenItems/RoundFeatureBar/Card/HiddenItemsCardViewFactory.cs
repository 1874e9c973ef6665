/*
 * Builds the card view for the hidden-items round by loading the card view resource and a
 * background view side by side, then joining them. CreateCardViewAsync passes both loads and one
 * cancellation token to TransactionsFacade.CreateAllOrDisposeAsync. It then sets the panel's boost
 * state from the current round model and adds the background under the card's background holder.
 * The card view path comes from the path resolver, while the background comes from a factory built
 * once in the constructor.
 */
namespace BB.Bingo.RoomModules.HiddenItems.RoundFeatureBar.Card
{
	using System.Threading;
	using System.Threading.Tasks;
	using BB.Assets;
	using BB.Bingo.Common.Factories;
	using BB.Bingo.Common.Session;
	using BB.Bingo.RoomBasis.BingoCards.Card;
	using BB.Bingo.RoomBasis.BingoCards.Common;
	using BB.Bingo.RoomModules.HiddenItems.Common;
	using BB.Bingo.RoomModules.HiddenItems.RoundFeatureBar.Card.Views;
	using BB.Features.Resources;
	using BB.Features.Resources.Remote;
	using BB.Features.Resources.Remote.Models;
	using ContentSystem;

	internal class HiddenItemsCardViewFactory : IBingoCardViewsFactory
	{
		private readonly IHiddenItemsInfoProvider		_hiddenItemsInfoProvider;
		private readonly ICreateResourceCommand			_createResourceCommand;
		private readonly IHiddenItemsPathResolver		_pathResolver;
		private readonly BuiltinIfNoExternalViewFactoryAsync<RemoteResourceContentView> _cardBackgroundViewFactory;


		public HiddenItemsCardViewFactory(IHiddenItemsInfoProvider hiddenItemsInfoProvider, ICreateResourceCommand createResourceCommand, IHiddenItemsPathResolver pathResolver, IContentProvider contentProvider, IBingoSession bingoSession)
		{
			_hiddenItemsInfoProvider								= hiddenItemsInfoProvider;
			_createResourceCommand									= createResourceCommand;
			_pathResolver											= pathResolver;
			// The city-specific path is given first and the builtin card path second. For a city
			// id of 7, the first path is dynamic/bingo/city_7/card/card.object. The city id is
			// read only here, so the factory keeps the city the session had at construction.
			_cardBackgroundViewFactory								= new BuiltinIfNoExternalViewFactoryAsync<RemoteResourceContentView>(string.Format("dynamic/bingo/city_{0}/card/card.object", bingoSession.City.Id), "builtin/bingo/card.object", contentProvider, createResourceCommand);
		}


		public async Task<Core.IOperationResult<ICardView>> CreateCardViewAsync(BingoCardModel model, CancellationToken token)
		{
			Core.OperationResult<(IHiddenItemsCardView view, RemoteResourceContentView backgroundView)> task		= await BB.UnitOfWork.TransactionsFacade.CreateAllOrDisposeAsync(
					() => LoadCardViewAsync(token),

					() => LoadCardBackgroundViewAsync(token),

				token);

			// A cancelled load returns a result built with no view, so callers have to check the
			// result before using it.
			if (task.IsCancelled)
			{
				return new Core.OperationResult<ICardView>();
			}

			var (view, background)													= task.Result;

			view.CardPanelComponent.SetBoostActive(_hiddenItemsInfoProvider.RoundModel.IsBoostActive);
			view.CardBackgroundHolder.AddChild(background);

			return new Core.OperationResult<ICardView>(view);
		}


		private async Task<Core.IOperationResult<IHiddenItemsCardView>> LoadCardViewAsync(CancellationToken token)
		{
			return await _createResourceCommand.ExecuteAsync<IHiddenItemsCardView>(_pathResolver.ResolveCardViewPath(), DownloadSettings.Default, token);
		}


		private async Task<Core.IOperationResult<RemoteResourceContentView>> LoadCardBackgroundViewAsync(CancellationToken token)
		{
			return await _cardBackgroundViewFactory.CreateAsync(token);
		}
	}
}
