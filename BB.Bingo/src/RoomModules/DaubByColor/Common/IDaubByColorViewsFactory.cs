/*
 * Creates daub-by-color views asynchronously, and each result is wrapped in an IOperationResult
 * that the caller checks before use. Most methods build an array of views sized by a count, so one
 * call prepares every view an animation step needs.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Core;
using BB.Bingo.RoomModules.DaubByColor.Common.Models;
using BB.Bingo.RoomModules.DaubByColor.RoundFeatureBar.Views;

namespace BB.Bingo.RoomModules.DaubByColor.Common
{
    internal interface IDaubByColorViewsFactory
    {
        Task<IOperationResult<IDaubByColorRoundSideBarView>> CreateRoundSideBarViewAsync(CancellationToken token);
        Task<IOperationResult<IDaubByColorDaubAnimView[]>> CreateDaubViewsAsync(int countDaubs, CancellationToken token);
        Task<IOperationResult<IDaubByColorFlyItemView[]>> CreateFlyDaubViewsAsync(int countDaubs, int itemId, CancellationToken token);
        /// <summary>
        /// This array is driven by the modifier list and the selected mode rather than by a count.
        /// </summary>
        Task<IOperationResult<IDaubByColorFlyEffectView[]>> CreateFlyEffectViewsAsync(IReadOnlyList<DaubByColorModifierModel> modifierModels, int selectedMode, CancellationToken token);
        Task<IOperationResult<IDaubByColorDaubAnimView[]>> CreateEffectAnimViewsAsync(int countAnims, CancellationToken token);
        Task<IOperationResult<IDaubByColorDaubAnimView[]>> CreateAffectedDaubAnimViewsAsync(int countDaubs, CancellationToken token);
        /// <summary>
        /// The views built here have the type that IDaubByColorAnimator.ShowTileEffectAsync takes
        /// as tileEffectAnimViews.
        /// </summary>
        Task<IOperationResult<IDaubByColorTileEffectAnimView[]>> CreateTileEffectAnimViewsAsync(int countCells, CancellationToken token);
        Task<IOperationResult<IDaubByColorCrazyEffectPartView[]>> CreateCrazyEffectPartViewsAsync(int countDaubs, CancellationToken token);
    }
}
