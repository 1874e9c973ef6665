/*
 * Plays the round progress animation for a list of steps against a level context. The call is
 * awaitable and can be cancelled by token.
 */
using BB.Controllers;
using BB.Features.Craft.Common.Models;
using BB.Features.Craft.MiniGame.Common;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Craft.MiniGame.Animations
{
    internal interface ICraftMiniGameAnimator
    {
        /// <summary>
        /// The steps have the same type that ICraftProgressDeterminer.DetermineLevelProgress
        /// returns.
        /// </summary>
        Task AnimateRoundProgressAsync(ICraftLevelContext levelContext, IReadOnlyList<CraftProgressStepModel> steps, IViewContext viewContext, CancellationToken token);
    }
}
