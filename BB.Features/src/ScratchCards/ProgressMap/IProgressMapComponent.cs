/*
 * Drives a progress map. Milestones are added together with their views and can be cleared, and
 * progress is either set at once or animated. In SetProgress the start argument defaults to 0, so
 * value and max count from the beginning unless an offset is given. The animated methods take a
 * duration or a step delay in milliseconds and return a Task the caller can await.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Features.ScratchCards.ProgressMap.Models;
using BB.Features.ScratchCards.ProgressMap.Views;

namespace BB.Features.ScratchCards.ProgressMap
{
    internal interface IProgressMapComponent
    {
        void UseCustomMilestoneStyles();
        void AddMilestones(IReadOnlyCollection<ProgressMilestoneModel> milestones, IReadOnlyCollection<IMilestoneItemView> milestoneViews);
        void ClearMilestones();
        void SetProgress(int value, int max, int start = 0);
        Task AnimateProgressAsync(int progress, int progressDurationMs);
        Task AnimateSetProgressAsync(ProgressMapModel model, int progressDurationMs);
        Task PlayMapIdleAnimationAsync(int stepDelayMs);
        void AddCompleteAnimationView(IMilestoneCompleteAnimationView completeAnimationView);
    }
}
