/*
 * Creates one pattern view per call from a pattern model, and the patterns popup from its title
 * and subtitle. Both are cancellable and come back as IOperationResult, where most factories here
 * return OperationResult.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomModules.BingoPatterns.Common.Models;
using BB.Bingo.RoomModules.BingoPatterns.PatternsAnimation.Views;
using BB.Bingo.RoomModules.BingoPatterns.PatternsPresentation.Views;
using Core;

namespace BB.Bingo.RoomModules.BingoPatterns.Common
{
    interface IBingoPatternsViewsFactory
    {
        public Task<IOperationResult<IBingoPatternView>> CreatePatternViewAsync(BingoPatternModel patternModel, CancellationToken token);
        public Task<IOperationResult<IBingoPatternsPopup>> CreatePopupAsync(string title, string subTitle, CancellationToken token);
    }
}
