/*
 * Builds animation view models for a sequence of craft progress steps under a theme.
 */
using BB.Features.Craft.Common.Models;
using Core;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Craft.MiniGame.Animations
{
    internal interface ICraftMiniGameAnimationViewFactory
    {
        /// <summary>
        /// marketCurrencyViewsPerAnimationCount sets how many market currency views go into each
        /// animation. All view models come back as one array inside one operation result.
        /// </summary>
        Task<IOperationResult<CraftRoundProgressAnimationViewModel[]>> CreateRoundProgressAnimationViewsAsync(string themeName, IReadOnlyList<CraftProgressStepModel> steps, int marketCurrencyViewsPerAnimationCount, CancellationToken token);
    }
}
