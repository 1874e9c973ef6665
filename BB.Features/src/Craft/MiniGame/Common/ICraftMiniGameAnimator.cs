/*
 * Craft mini game animations. One plays round progress from a list of progress steps within a
 * level and view context. The other moves the market symbols balance from its old value to its new
 * one. Both are cancellable.
 */
namespace BB.Features.Craft.MiniGame.Common
{
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    using BB.Controllers;
    using BB.Features.Craft.Common.Models;

    internal interface ICraftMiniGameAnimator
    {
        Task AnimateRoundProgressAsync(ICraftLevelContext levelContext, IReadOnlyList<CraftProgressStep> steps, IViewContext viewContext, CancellationToken token);
        Task AnimateMarketBalanceChangeAsync(ICraftLevelContext levelContext, int oldMarketSymbolsBalance, int newMarketSymbolsBalance, CancellationToken token);
    }
}
