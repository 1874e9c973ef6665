/*
 * Builds pattern views and the patterns popup from resources found through the path resolver.
 * CreatePatternViewAsync loads one view and marks the pattern model's cell indexes on it.
 * CreatePopupAsync loads the popup, builds one view per pattern in the info provider through
 * CreatePatternViewAsync, and fills the popup with the title, subtitle and those views.
 * Cancellation at either stage returns before any setup is done.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomModules.BingoPatterns.Common.Models;
using BB.Bingo.RoomModules.BingoPatterns.PatternsAnimation.Views;
using BB.Bingo.RoomModules.BingoPatterns.PatternsPresentation.Views;
using BB.Features.Resources;
using BB.Features.Resources.Remote.Models;
using BB.Features.Utils;
using BB.Utils;
using Core;
using Monosyne;

namespace BB.Bingo.RoomModules.BingoPatterns.Common
{
    internal class BingoPatternsViewsFactory : IBingoPatternsViewsFactory
    {
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IBingoPatternsPathResolver _bingoPatternsPathResolver;
        private readonly IBingoPatternsInfoProvider _bingoPatternsInfoProvider;

        public BingoPatternsViewsFactory(ICreateResourceCommand createResourceCommand,
                                         IBingoPatternsPathResolver bingoPatternsPathResolver,
                                         IBingoPatternsInfoProvider bingoPatternsInfoProvider)
        {
            _createResourceCommand = createResourceCommand;
            _bingoPatternsPathResolver = bingoPatternsPathResolver;
            _bingoPatternsInfoProvider = bingoPatternsInfoProvider;
        }

        public async Task<IOperationResult<IBingoPatternView>> CreatePatternViewAsync(BingoPatternModel patternModel, CancellationToken token)
        {
            var createPatternViewOperation = await _createResourceCommand
                                                   .ExecuteAsync<IBingoPatternView>(_bingoPatternsPathResolver.ResolvePatternViewPath(), DownloadSettings.Default, token);
            // A cancelled result is returned as it is, without daubing cells.
            if (createPatternViewOperation.IsCancelled || token.IsCancellationRequested)
            {
                return createPatternViewOperation;
            }

            createPatternViewOperation.Result.SetDaubCells(patternModel.CellIndexes);
            return createPatternViewOperation;
        }

        public async Task<IOperationResult<IBingoPatternsPopup>> CreatePopupAsync(string title, string subTitle, CancellationToken token)
        {
            var createPopupOperation = await _createResourceCommand
                                             .ExecuteAsync<IBingoPatternsPopup>(_bingoPatternsPathResolver.ResolvePatternsPopupPath(), DownloadSettings.Default, token);
            if (createPopupOperation.IsCancelled || token.IsCancellationRequested)
            {
                return createPopupOperation;
            }

            // One CreatePatternViewAsync call is made per pattern, in the order the info provider
            // gives, and the helper gathers the results into a single operation.
            var patternsViewsCreateOperation = await ViewsSetHelper
                                                     .CreateAllOrDisposeAsync<IBingoPatternView>(
                                                         _bingoPatternsInfoProvider.Patterns.Select(pattern =>
                                                                                                        CreatePatternViewAsync(pattern, token)), token);
            if (patternsViewsCreateOperation.IsCancelled || token.IsCancellationRequested)
            {
                // If the pattern views are cancelled, the already created popup is disposed and an
                // empty result is returned, so a caller never gets a popup without its patterns.
                createPopupOperation.DisposeIfCompleted();
                return new OperationResult<IBingoPatternsPopup>();
            }

            // The popup receives the title, subtitle and every created pattern view.
            createPopupOperation.Result.SetupPopup(title, subTitle, patternsViewsCreateOperation.Result.Views);
            return createPopupOperation;
        }
    }
}
