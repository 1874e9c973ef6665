/*
 * Creates header views from paths supplied by the path resolver. The header table view is built
 * synchronously through the UI factory. The stars BFF widget is loaded asynchronously as a remote
 * resource and is then given its star count.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.RoomBasis.Header.HeaderTable;
using BB.Bingo.RoomBasis.Header.HeaderTable.Common;
using BB.Bingo.RoomBasis.Header.HeaderTable.Regular.Views;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Utils;
using Core;

namespace BB.Bingo.RoomBasis.Header.Common
{
    internal class HeaderViewsFactory : IHeaderViewsFactory
    {
        private readonly IUiFactory _uiFactory;
        private readonly IHeaderPathResolver _headerPathResolver;
        private readonly ICreateResourceCommand _createResourceCommand;

        public HeaderViewsFactory(
            IUiFactory uiFactory,
            IHeaderPathResolver headerPathResolver,
            ICreateResourceCommand createResourceCommand)
        {
            _uiFactory = uiFactory;
            _headerPathResolver = headerPathResolver;
            _createResourceCommand = createResourceCommand;
        }

        public T CreateHeaderTableView<T>() where T : IHeaderView
        {
            return _uiFactory.Create<T>(_headerPathResolver.ResolveHeaderTableViewPath(), true);
        }

        public async Task<IOperationResult<IStarsBffWidgetView>> CreateStarsBffWidgetViewAsync(
            int starsAmount,
            CancellationToken token)
        {
            var result = await _createResourceCommand.ExecuteAsync<IStarsBffWidgetView>(
                _headerPathResolver.ResolveStarsBffWidgetViewPath(),
                DownloadSettings.Default,
                token);
            
            // If either the load or the caller's token is cancelled, any resource that did
            // complete is disposed here and the caller gets an empty result instead of a view.
            if (result.IsCancelled || token.IsCancellationRequested)
            {
                result.DisposeIfCompleted();
                
                return new OperationResult<IStarsBffWidgetView>();
            }

            // Reached only when nothing was cancelled; the view receives starsAmount before it is
            // handed back.
            var view = result.Result;
            view.SetState(starsAmount);
            
            return new OperationResult<IStarsBffWidgetView>(view);
        }
    }
}
