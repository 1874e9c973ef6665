/*
 * Loads the round summary view for a modifier: the summary path finder provides the path, and the
 * resource command loads it as the requested partial view type.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Room.Common.Mods.PathFinders;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using Core;

namespace BB.Bingo.Room.Common.Mods.Factories
{
    internal class ModsSummaryViewFactory : IModsSummaryViewFactory
    {
        private readonly IModSummaryPathFinder _summaryPathFinder;
        private readonly ICreateResourceCommand _createResourceCommand;

        public ModsSummaryViewFactory(IModSummaryPathFinder summaryPathFinder, ICreateResourceCommand createResourceCommand)
        {
            _summaryPathFinder = summaryPathFinder;
            _createResourceCommand = createResourceCommand;
        }

        /// <summary>
        /// Not async: the command's task is returned directly, and a missing path gives an already
        /// completed task holding an empty result.
        /// </summary>
        public Task<OperationResult<T>> GetSummaryViewAsync<T>(BingoModifiers mod, CancellationToken token)
            where T : class, IRoundSummaryPartialView
        {
            if (TryGetCustomPath(mod, out var path) == false)
            {
                return Task.FromResult(new OperationResult<T>());
            }

            return _createResourceCommand.ExecuteAsync<T>(path, DownloadSettings.Default, token);
        }

        private bool TryGetCustomPath(BingoModifiers mod, out string path)
        {
            // The path stays an empty string when no resolver matches, and in that case the return
            // value tells the caller not to use it.
            path = string.Empty;
            var result = _summaryPathFinder.FindModSummaryPath(mod);
            if (result.IsCompleted)
            {
                path = result.Result;
            }

            return result.IsCompleted;
        }
    }
}
