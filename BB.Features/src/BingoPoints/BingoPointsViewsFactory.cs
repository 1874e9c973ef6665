/*
 * Loads the bingo points popup view through the resource creation command from a resolved asset
 * path, using default download settings. When the close-banner flag is on, the dated variant is
 * loaded instead and given the service's close date before it is returned. Otherwise the plain
 * popup is returned as loaded. A cancelled dated load disposes any view that was created and
 * returns an empty result.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.BingoPoints.BingoPointsService;
using BB.Features.BingoPoints.View;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Utils;
using Core;
using DateTime = System.DateTime;

namespace BB.Features.BingoPoints
{
    internal class BingoPointsViewsFactory : IBingoPointsViewsFactory
    {
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IBingoPointsPathResolver _pathResolver;
        private readonly IBingoPointsSettings _bingoPointsSettings;
        private readonly IBingoPointsService _bingoPointsService;

        public BingoPointsViewsFactory(
            ICreateResourceCommand createResourceCommand,
            IBingoPointsPathResolver pathResolver,
            IBingoPointsSettings bingoPointsSettings,
            IBingoPointsService bingoPointsService)
        {
            _createResourceCommand = createResourceCommand;
            _pathResolver = pathResolver;
            _bingoPointsSettings = bingoPointsSettings;
            _bingoPointsService = bingoPointsService;
        }

        public Task<OperationResult<IBingoPointsView>> CreateBingoPointsPopupAsync(CancellationToken token)
        {
            if (_bingoPointsSettings.IsCloseBannerActive)
            {
                // The close date is read from the service at call time and passed on, so the view
                // shows the value current when loading started.
                return CreateBingoPointsPopupWithCloseBannerAsync(_bingoPointsService.BingoPointsInfo.CloseDate, token);
            }

            return CreateAsync<IBingoPointsView>(x => x.ResolvePopupPath(), token);
        }

        private async Task<OperationResult<IBingoPointsView>> CreateBingoPointsPopupWithCloseBannerAsync(DateTime closeDate, CancellationToken token)
        {
            var result = await CreateAsync<IBingoPointsView>(x => x.ResolvePopupWithCloseBannerPath(), token);

            // The token is checked as well as the result, since the view may finish loading after
            // cancellation was requested; such a view is disposed instead of being returned.
            if (result.IsCancelled || token.IsCancellationRequested)
            {
                result.DisposeIfCompleted();
                return new OperationResult<IBingoPointsView>();
            }

            result.Result.SetCloseDate(closeDate);
            return result;
        }


        /// <summary>
        /// The path comes from the given resolver selector, so the variants differ only in which
        /// resolver method is passed in.
        /// </summary>
        private Task<OperationResult<TView>> CreateAsync<TView>(Func<IBingoPointsPathResolver, string> resolveFunc, CancellationToken token)
            where TView : IContentView
        {
            return _createResourceCommand.ExecuteAsync<TView>(resolveFunc(_pathResolver), DownloadSettings.Default, token);
        }
    }
}
