/*
 * Builds the views used as card animations: the good bingo view from a city-specific or packaged
 * path, the bad bingo countdown from a resolved path, and any other animation view by type alone.
 * It also builds the collection item achieved popup, creating the popup and its inner collection
 * item view together through TransactionsFacade. It then wires the item view in, sets the city's
 * collection type, and shows a new badge unless the session already counts the item as collected.
 * Every view reads the current city from the shared IBingoSession, so results follow whichever
 * city the session holds at call time.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.BingoCards.Card.Bingo;
using BB.Bingo.Common.Session;
using BB.Features.Models.Collections;
using BB.Features.City.Models;
using BB.Assets;
using BB.Features.Inventory.CollectionItems.Views;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Features.Rewards;
using Packages;
using BB.Bingo.RoomBasis.BingoCards.Common;
using BB.UnitOfWork;
using Core;

namespace BB.Bingo.RoomBasis.BingoCards.Card.Common.Factories
{
    internal class CardAnimationViewFactory : ICardAnimationViewFactory
    {
        private readonly IBingoSession _bingoSession;
        private readonly IUiFactory _uiFactory;
        private readonly IBingoCardsPathResolver _bingoCardsPathResolver;
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly ICollectionItemViewFactory _collectionItemViewFactory;

        public CardAnimationViewFactory(
            IBingoSession bingoSession,
            IUiFactory uiFactory,
            IBingoCardsPathResolver bingoCardsPathResolver,
            ICreateResourceCommand createResourceCommand,
            ICollectionItemViewFactory collectionItemViewFactory)
        {
            _bingoSession = bingoSession;
            _uiFactory = uiFactory;
            _bingoCardsPathResolver = bingoCardsPathResolver;
            _createResourceCommand = createResourceCommand;
            _collectionItemViewFactory = collectionItemViewFactory;
        }

        public TView Create<TView>()
            where TView : ICardAnimationView
        {
            // Only IGoodBingoView gets an explicit path; any other TView goes to the path-less
            // overload below. Example: with HasCustomBingoAnimation set and BingoAnimationPath
            // "x", the path becomes
            // dynamic/features/bingo_modules/bingo_animations/x/bingo.object; otherwise
            // PackageList.GoodBingoAnimationPath is used.
            if (typeof(TView) == typeof(IGoodBingoView))
            {
                var path = _bingoSession.City.Config.HasCustomBingoAnimation
                    ? $"dynamic/features/bingo_modules/bingo_animations/{_bingoSession.City.Config.BingoAnimationPath}/bingo.object"
                    : PackageList.GoodBingoAnimationPath;

                return _uiFactory.Create<TView>(path, true);
            }

            return _uiFactory.Create<TView>(true);
        }

        public IBadBingoCountdownView CreateBadBingoCountdownView()
        {
            return _uiFactory.Create<IBadBingoCountdownView>(_bingoCardsPathResolver.ResolveBadBingoViewPath(), true);
        }

        public async Task<IOperationResult<ICollectionItemAchievedView>> CreateCollectionItemAchievedViewAsync(
            int collectionId,
            CancellationToken token)
        {
            // Both creations go to CreateAllOrDisposeAsync as one call sharing the same token, so
            // the popup and the item view are produced together as a single operation.
            var result = await TransactionsFacade.CreateAllOrDisposeAsync(
                () => _createResourceCommand
                    .ExecuteAsync<ICollectionItemAchievedView>(DownloadSettings.Default, token),
                () => _collectionItemViewFactory.CreateCollectionItemViewAsync(collectionId, token),
                token);

            // On cancellation an empty OperationResult is returned and none of the setup below
            // runs, so callers must check the result before using a view.
            if (result.IsCancelled)
            {
                return new OperationResult<ICollectionItemAchievedView>();
            }
            
            var (collectionItemAchievedView, collectionItemView) = result.Result;

            collectionItemAchievedView.SetCollectionView(collectionItemView);
            collectionItemAchievedView.SetViewType(_bingoSession.City.CollectionType);
            // The badge appears for any item the session does not count as collected, including
            // ids missing from the city collection.
            if (!IsCollectionItemCollected(collectionId))
            {
                collectionItemAchievedView.ShowNewBadge();
            }

            return new OperationResult<ICollectionItemAchievedView>(collectionItemAchievedView);
        }

        /// <summary>
        /// True only when the item is found in the city collection, is marked collected, and either
        /// the city is SweepstakesGold or the item's Exists flag is set. Example: a collected item
        /// with Exists false in any other city type yields false, so the caller shows the new
        /// badge.
        /// </summary>
        private bool IsCollectionItemCollected(int collectionItemId)
        {
            return _bingoSession.CityCollection.TryGetItemById(collectionItemId, out var collectionItem)
                   && collectionItem.IsCollected
                   && (_bingoSession.City.Type == CityType.SweepstakesGold || collectionItem.Exists);
        }
    }
}
