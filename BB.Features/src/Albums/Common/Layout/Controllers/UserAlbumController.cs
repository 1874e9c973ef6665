/*
 * Album controller for the player's own album. It maps each navigation page to a page controller
 * built by the user album factory. It handles two navigation results itself and leaves the rest to
 * its base. A rules result opens the page it names. A crafting result opens the crafting rules
 * page while the crafting data asks for it, and the crafting page afterwards. The one-time
 * behaviour relies on clearing show_info_page in the session's crafting data, which is shared with
 * anything else that reads the session.
 */
using System;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Albums.Common.Analytics;
using BB.Features.Albums.Common.Communication;
using BB.Features.Albums.Common.Layout.Common.Controllers.Results;
using BB.Features.Albums.Common.Layout.Infra;
using BB.Features.ErrorHandling;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Commands;
using Core;

namespace BB.Features.Albums.Common.Layout.Controllers
{
    internal class UserAlbumController : AlbumControllerBase<GetDataResponse>
    {
        private readonly AlbumSession _albumSession;
        private readonly IUserAlbumControllerFactory _userAlbumControllerFactory;

        public UserAlbumController(
            IOverlayFactory overlayFactory,
            IDownloadRemoteResourceCommand downloadResourceCommand,
            ICreateResourceCommand createResourceCommand,
            IAlbumResourcesPathResolver albumResourcesPathResolver,
            IShowPopupCommand showPopupCommand,
            IAlbumNavigationStateHolder albumNavigationStateHolder,
            IErrorHandler errorHandler,
            IFeaturedTriggeringSystem featuredTriggeringSystem,
            AlbumSession albumSession,
            IUserAlbumAnalytics albumAnalytics,
            IAlbumResourcesDownloader albumResourcesDownloader,
            IUserAlbumControllerFactory userAlbumControllerFactory,
            IUserDataFacade dataFacade,
            AlbumControllerParameters parameters
        ) : base(
            overlayFactory,
            downloadResourceCommand,
            createResourceCommand,
            albumResourcesPathResolver,
            showPopupCommand,
            albumNavigationStateHolder,
            errorHandler,
            featuredTriggeringSystem,
            albumSession,
            albumAnalytics,
            albumResourcesDownloader,
            dataFacade,
            parameters
        )
        {
            _albumSession = albumSession;
            _userAlbumControllerFactory = userAlbumControllerFactory;
        }

        /// <summary>
        /// Each page maps to one factory call. Only Set uses state.Id, Rules opens the main
        /// tutorial, and data and context are not used. Any page outside the five handled values
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        protected override Task<OperationResult<AlbumPageControllerBase>> CreateControllerInternalAsync(NavigationState state, GetDataResponse data, Context context)
        {
            switch (state.Page)
            {
                case AlbumPage.Main:
                    return _userAlbumControllerFactory.CreateMainAsync(this);
                case AlbumPage.Rules:
                    return _userAlbumControllerFactory.CreateMainTutorialAsync(this);
                case AlbumPage.Set:
                    return _userAlbumControllerFactory.CreateSetAsync(this, state.Id);
                case AlbumPage.Crafting:
                    return _userAlbumControllerFactory.CreateCraftingAsync(this);
                case AlbumPage.CraftingRules:
                    return _userAlbumControllerFactory.CreateCraftingTutorialAsync(this);
                default:
                    throw new ArgumentOutOfRangeException(nameof(state.Page), state.Page, null);
            }
        }

        protected override Task ProcessResultAsync(ControllerBase controllerBase, AlbumControllerResultBase result)
        {
            // Both album rules and crafting rules arrive this way and are navigated to directly.
            if (result is GoToRulesControllerResult rulesControllerResult)
            {
                return NavigateToPageAsync(controllerBase, NavigationState.CreatePage(rulesControllerResult.RulesPage));
            }
            
            if (result is GoToCraftingControllerResult)
            {
                // Read without a null check, so crafting data must be present in the session
                // whenever this result is produced.
                var craftingDto = _albumSession.CraftingInflow;
                
                if (craftingDto.show_info_page)
                {
                    // Cleared before navigating, so while show_info_page is true the first request
                    // opens CraftingRules and every later one opens Crafting.
                    craftingDto.show_info_page = false;
                    return NavigateToPageAsync(controllerBase, NavigationState.CraftingRules);
                }
                
                return NavigateToPageAsync(controllerBase, NavigationState.Crafting);
            }
            // Every other result type is left to the base class.
            return base.ProcessResultAsync(controllerBase, result);
        }
    }
}
