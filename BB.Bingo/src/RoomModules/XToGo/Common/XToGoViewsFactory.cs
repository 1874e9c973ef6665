/*
 * Builds a requested number of XToGo counter views or preview card views. Each copy is a separate
 * resource creation from the path the resolver returns, and the array of tasks goes to
 * TransactionsFacade.CreateAllOrDisposeAsync, whose single OperationResult carries the finished
 * views. The two methods differ only in view type and resolved path.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomModules.XToGo.Round.Views;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.UnitOfWork;
using Core;

namespace BB.Bingo.RoomModules.XToGo.Common
{
    /// <summary>
    /// Loads the counters for bought and preview cards; if one copy fails, those already made are
    /// disposed.
    /// </summary>
    internal class XToGoViewsFactory : IXToGoViewsFactory
    {
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IXToGoPathResolver _pathResolver;

        public XToGoViewsFactory(ICreateResourceCommand createResourceCommand, IXToGoPathResolver pathResolver)
        {
            _createResourceCommand = createResourceCommand;
            _pathResolver = pathResolver;
        }

        public Task<OperationResult<IXToGoView[]>> CreateXToGoViewsAsync(int viewsCount, CancellationToken token)
        {
            // Every creation is started inside the loop before any is awaited, so the copies load
            // concurrently. A viewsCount of 0 gives an empty array, and a negative count throws
            // OverflowException at allocation.
            var tasks = new Task<OperationResult<IXToGoView>>[viewsCount];
            for (var i = 0; i < viewsCount; i++)
            {
                // Every copy shares DownloadSettings.Default and the caller's token, which is also
                // passed to the facade.
                tasks[i] = _createResourceCommand.ExecuteAsync<IXToGoView>(_pathResolver.ResolveXToGoViewPath(), DownloadSettings.Default, token);
            }

            return TransactionsFacade.CreateAllOrDisposeAsync(tasks, token);
        }

        public Task<OperationResult<IXToGoPreviewCardView[]>> CreateXToGoPreviewCardViewsAsync(int viewsCount, CancellationToken token)
        {
            var tasks = new Task<OperationResult<IXToGoPreviewCardView>>[viewsCount];
            for (var i = 0; i < viewsCount; i++)
            {
                tasks[i] = _createResourceCommand.ExecuteAsync<IXToGoPreviewCardView>(_pathResolver.ResolveXToGoPreviewCardViewPath(), DownloadSettings.Default, token);
            }

            return TransactionsFacade.CreateAllOrDisposeAsync(tasks, token);
        }
    }
}
