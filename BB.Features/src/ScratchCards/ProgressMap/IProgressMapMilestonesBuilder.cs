/*
 * Fluent builder for progress map milestones: every setter returns the builder, so calls chain,
 * and BuildAsync ends the chain with a CancellationToken and returns an IOperationResult. Map size
 * and progress are given as integers, with start defaulting to 0. Views are named by resource
 * paths, namely the item and item position paths, a complete animation path and a grand prize
 * path. Five setters take no arguments.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Features.ScratchCards.ProgressMap.Models;
using Core;

namespace BB.Features.ScratchCards.ProgressMap
{
    internal interface IProgressMapMilestonesBuilder
    {
        IProgressMapMilestonesBuilder SetMapSize(int max, int start = 0);
        IProgressMapMilestonesBuilder SetMapProgress(int value);
        IProgressMapMilestonesBuilder SetMilestonesItemsWithResourcePaths(IReadOnlyList<ProgressMilestoneModel> milestones, string itemViewPath, string itemPositionViewPath);
        IProgressMapMilestonesBuilder SetMilestoneCompleteAnimationResourcePath(string completeAnimationViewPath);
        IProgressMapMilestonesBuilder SetGrandPrizeItemResourcePath(string grandPrizeItemViewPath);
        IProgressMapMilestonesBuilder SetShowMilestonesRewards();
        IProgressMapMilestonesBuilder SetStylizedMilestones();
        IProgressMapMilestonesBuilder SetIndexNumber();
        IProgressMapMilestonesBuilder SetUpdateMilestones();
        Task<IOperationResult> BuildAsync(CancellationToken token);
    }
}
