/*
 * Builds the page controllers for viewing another player's album. Each navigation state maps to a
 * page from the friend factory. The constructor turns the friend's id into a data facade before
 * the base class receives it, so each instance serves one friend. The page switch reads the
 * friend's user model from the stored parameters and the stickers from the loaded response.
 */
using System;
using System.Threading.Tasks;
using BB.Commands;
using BB.Controllers;
using BB.Features.Albums.Common.Analytics;
using BB.Features.Albums.Common.Communication;
using BB.Features.Albums.Common.Layout.Infra;
using BB.Features.ErrorHandling;
using BB.Features.FeaturedSystem.Triggering;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Commands;
using BB.Features.User.Models;
using Core;

namespace BB.Features.Albums.Common.Layout.Controllers
{
    /// <summary>
    /// Album controller for another player's album; only the main page and set pages can be opened.
    /// </summary>
    internal class FriendAlbumController : AlbumControllerBase<GetFriendDataResponse>
    {
        #region Fields

        private readonly IFriendAlbumControllerFactory _friendAlbumControllerFactory;
        /// <summary>
        /// Stored with its friend-specific type so the page switch can read UserModel.
        /// </summary>
        private readonly FriendAlbumControllerParameters _parameters;

        #endregion Fields

        /// <summary>
        /// The facade factory runs once, during the base constructor call. A null parameters or
        /// UserModel throws before the body assigns any field.
        /// </summary>
        public FriendAlbumController(
            IOverlayFactory overlayFactory,
            IDownloadRemoteResourceCommand downloadResourceCommand,
            ICreateResourceCommand createResourceCommand,
            IAlbumResourcesPathResolver albumResourcesPathResolver,
            IShowPopupCommand showPopupCommand,
            IAlbumNavigationStateHolder albumNavigationStateHolder,
            IErrorHandler errorHandler,
            IFeaturedTriggeringSystem featuredTriggeringSystem,
            AlbumSession albumSession,
            IFriendAlbumAnalytics albumAnalytics,
            IAlbumResourcesDownloader albumResourcesDownloader,
            IFriendAlbumControllerFactory friendAlbumControllerFactory,
            Func<string, IFriendDataFacade> dataFacadeFactory,
            FriendAlbumControllerParameters parameters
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
            dataFacadeFactory(parameters.UserModel.BuffaloId),
            parameters
        )
        {
            _friendAlbumControllerFactory = friendAlbumControllerFactory;
            _parameters = parameters;
        }

        /// <summary>
        /// The method is not async, so it returns the factory's task as is. An unmatched page
        /// throws to the caller instead of producing a faulted task.
        /// </summary>
        protected override Task<OperationResult<AlbumPageControllerBase>> CreateControllerInternalAsync(NavigationState state, GetFriendDataResponse data, Context context)
        {
            // Rules, crafting and crafting-rules pages have no case here and throw, so a friend
            // album must never navigate to them.
            switch (state.Page)
            {
                case AlbumPage.Main:
                    // The main page gets the friend's user model but none of the loaded response.
                    return _friendAlbumControllerFactory.CreateMainAsync(this, _parameters.UserModel);
                case AlbumPage.Set:
                    // Set pages get the friend's stickers from the loaded response, so the data
                    // must be loaded before this runs.
                    return _friendAlbumControllerFactory.CreateSetAsync(this, state.Id, data.user_stickers, _parameters.UserModel);
                default:
                    // Unlike the factory calls, this throws synchronously at call time.
                    throw new ArgumentOutOfRangeException(nameof(state.Page), state.Page, null);
            }
        }
    }
}
