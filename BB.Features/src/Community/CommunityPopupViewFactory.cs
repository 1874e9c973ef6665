/*
 * Builds the community popup view in three awaited steps: create the popup resource, load its JSON
 * config, then create and fill one item view per config item and hand the list to the popup. Each
 * step checks cancellation and disposes whatever it has already made before returning a result
 * with no view. An item that fails without the token being cancelled is skipped. As a result, the
 * popup can end up with fewer items than the config lists.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Community.Configs;
using BB.Features.Community.Views;
using BB.Features.ErrorHandling;
using BB.Features.ResourceConfig;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Utils;
using Core;

namespace BB.Features.Community
{
    internal class CommunityPopupViewFactory : ICommunityPopupViewFactory
    {
        private readonly IResourceConfigLoader _resourceConfigLoader;
        private readonly ICommunityPopupPathResolver _communityPopupPathResolver;
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IErrorHandler _errorHandler;

        public CommunityPopupViewFactory(IResourceConfigLoader resourceConfigLoader,
                                         ICommunityPopupPathResolver communityPopupPathResolver,
                                         ICreateResourceCommand createResourceCommand,
                                         IUiFactory uiFactory,
                                         IErrorHandler errorHandler)
        {
            _resourceConfigLoader = resourceConfigLoader;
            _communityPopupPathResolver = communityPopupPathResolver;
            _createResourceCommand = createResourceCommand;
            _errorHandler = errorHandler;
        }

        public async Task<OperationResult<ICommunityPopupView>> CreatePopupViewAsync(CancellationToken token)
        {
            var createPopupViewOperation = await
                _createResourceCommand.ExecuteAsync<ICommunityPopupView>(
                    _communityPopupPathResolver.ResolveCommunityPopupPath(),
                    DownloadSettings.Default,
                    token);

            // Returns a result with no view rather than throwing. The controller reads IsCancelled
            // on whatever comes back.
            if (createPopupViewOperation.IsCancelled || token.IsCancellationRequested)
            {
                // The resource may have been created even though the token was cancelled, so it is
                // disposed if the operation completed.
                createPopupViewOperation.DisposeIfCompleted();
                return new OperationResult<ICommunityPopupView>();
            }

            var view = createPopupViewOperation.Result;

            var getCommunityPopupConfigOperation = await _resourceConfigLoader.GetConfigAsync<CommunityPopupConfig>(_communityPopupPathResolver.ResolveCommunityPopupConfigPath(), token);

            // The popup view is not returned on this path, so it is disposed here. The error is
            // reported only when the config operation itself reports cancellation; a cancelled
            // token alone returns without a report.
            if (getCommunityPopupConfigOperation.IsCancelled || token.IsCancellationRequested)
            {
                view.Dispose();

                if (getCommunityPopupConfigOperation.IsCancelled)
                {
                    _errorHandler.Handle(new ErrorHandling.ErrorReporter.ReportableError(Errors.CommunityPopupCannotLoadResourceConfig, "Community popup cannot read resource config. The popup won't be shown"));
                }
                return new OperationResult<ICommunityPopupView>();
            }

            var config = getCommunityPopupConfigOperation.Result;
            // Capacity is the configured count, but the final list can be shorter. For example,
            // with 3 config items where the second fails, the list holds items 1 and 3.
            var itemViews = new List<ICommunityPopupItemView>(config.Items.Length);
            foreach (var itemConfig in config.Items)
            {
                // Items are created one at a time, in config order, and all come from the same
                // item path.
                var createCommunityPopupItemViewOperation = await CreateCommunityPopupItemViewAsync(itemConfig, token);

                // On cancellation, this disposes the popup, every item view collected so far and
                // the one just made, if it completed.
                if (token.IsCancellationRequested)
                {
                    view.Dispose();
                    itemViews.ForEach(i => i.Dispose());
                    createCommunityPopupItemViewOperation.DisposeIfCompleted();
                    return new OperationResult<ICommunityPopupView>();
                }

                // A result that neither completed nor came with a cancelled token is dropped, and
                // the loop moves on to the next item.
                if (createCommunityPopupItemViewOperation.IsCompleted)
                {
                    itemViews.Add(createCommunityPopupItemViewOperation.Result);
                }
            }

            // The items are passed in only after the whole list is built, so the popup receives
            // them in one call.
            view.SetItemViews(itemViews);

            return new OperationResult<ICommunityPopupView>(view);
        }

        /// <summary>
        /// Every item is created from the shared item resource. What makes each item different is
        /// the config passed to SetupView.
        /// </summary>
        private async Task<OperationResult<ICommunityPopupItemView>> CreateCommunityPopupItemViewAsync(CommunityPopupItemConfig itemConfig, CancellationToken token)
        {
            var createPopupItemViewOperation = await
                _createResourceCommand.ExecuteAsync<ICommunityPopupItemView>(
                    _communityPopupPathResolver.ResolveCommunityPopupItemPath(),
                    DownloadSettings.Default,
                    token);

            if (createPopupItemViewOperation.IsCancelled || token.IsCancellationRequested)
            {
                createPopupItemViewOperation.DisposeIfCompleted();
                return new OperationResult<ICommunityPopupItemView>();
            }

            var itemView = createPopupItemViewOperation.Result;

            itemView.SetupView(itemConfig);

            return new OperationResult<ICommunityPopupItemView>(itemView);
        }
    }
}
