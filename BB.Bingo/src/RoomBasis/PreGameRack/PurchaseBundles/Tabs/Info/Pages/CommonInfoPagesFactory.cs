/*
 * Builds the shared info page for a purchase bundle's info tab. It resolves the page's view path,
 * loads it as a resource without blocking, and then switches the loaded page to card or puzzle
 * collection information based on the current session city's collection type. IsActive simply
 * passes through the module info provider's flag.
 */
using System.Threading;
using System.Threading.Tasks;

using BB.Bingo.Common.Session;
using BB.Bingo.RoomBasis.Bff.Common;
using BB.Bingo.RoomBasis.PreGameRack.Common;
using BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Common.Models;
using BB.Features.City.Models;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Utils;

using Core;

namespace BB.Bingo.RoomBasis.PreGameRack.PurchaseBundles.Tabs.Info.Pages
{
    internal class CommonInfoPagesFactory : ICommonInfoPagesFactory
    {
        private readonly IBffModuleInfoProvider _infoProvider;
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IPreGameRackPathResolver _pathResolver;
        private readonly IBingoSession _bingoSession;

        public CommonInfoPagesFactory(IBffModuleInfoProvider infoProvider, ICreateResourceCommand createResourceCommand, 
            IPreGameRackPathResolver pathResolver, IBingoSession bingoSession)
        {
            _infoProvider = infoProvider;
            _createResourceCommand = createResourceCommand;
            _pathResolver = pathResolver;
            _bingoSession = bingoSession;
        }

        /// <summary>
        /// Expression-bodied, so the provider's flag is read again on each access rather than
        /// captured at construction.
        /// </summary>
        public bool IsActive => _infoProvider.IsActive;

        /// <summary>
        /// Loads the common page and picks the collection panel from the city's collection type;
        /// other types leave the page state unchanged.
        /// </summary>
        public async Task<OperationResult<ICommonInfoPage>> CreateAsync(CancellationToken token)
        {
            var path = _pathResolver.ResolveCommonInfoPageViewPath();
            // The token is passed into the load so it can stop early; the result is still checked
            // for cancellation below, because it may finish just as the token is signalled.
            var page = await _createResourceCommand.ExecuteAsync<ICommonInfoPage>(path, DownloadSettings.Default, token);

            // On cancel the page is disposed if it was still created, and the cancelled result is
            // returned as is.
            if (page.IsCancelled || token.IsCancellationRequested)
            {
                page.DisposeIfCompleted();
                return page;
            }

            var pageObject = page.Result;
            // The city is read after loading has finished, so a city change during the load is
            // reflected.
            var cityCollectionType = _bingoSession.City.CollectionType;

            switch (cityCollectionType)
            {
                case CollectionType.Card:
                    pageObject.ShowCollectionCardsInformation();
                    break;
                case CollectionType.Puzzle:
                    pageObject.ShowCollectionPuzzleInformation();
                    break;
            }

            // The same result object is returned, so callers get the page already set up through
            // its Result.
            return page;
        }
    }
}
