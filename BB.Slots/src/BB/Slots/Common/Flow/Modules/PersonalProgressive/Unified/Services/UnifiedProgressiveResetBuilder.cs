/*
 * Snaps the views back to the given state with no animation, then returns an already completed
 * task because all work is synchronous. Bars, finish animations and jackpot amounts are set as
 * during init. The completion view, however, is always switched off, and label text nodes are left
 * alone.
 */
using System.Threading.Tasks;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Data;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Views;
using Core.Utils;

namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Services
{
    internal class UnifiedProgressiveResetBuilder : IUnifiedProgressiveResetBuilder
    {
        public Task ResetAsync(IUnifiedProgressiveViewsProvider viewsProvider, UnifiedProgressiveData data)
        {
            foreach (var quest in data.Quests)
            {
                if (viewsProvider.TryGetQuest<IUnifiedProgressiveQuestView>(quest.Tag, out var questView))
                {
                    if (questView.TryGetWidget<IUnifiedProgressiveBarView>(out var barView))
                    {
                        // The float cast keeps fractional progress; Current 2 and Goal 8 give
                        // 0.25.
                        barView.SetProgress((float) quest.Current / quest.Goal);
                    }

                    if (questView.TryGetWidget<IUnifiedProgressiveFinishView>(out var finishView))
                    {
                        finishView.ToggleAnimation(quest.IsFilled);
                    }
                }
            }

            if (viewsProvider.TryGetWidget<IUnifiedProgressiveCompletionView>(out var completionView))
            {
                // Forced off whatever data.IsFilled holds; the toggle is not awaited.
                completionView.ToggleAsync(false).AvoidUnobserved();
            }

            foreach (var label in data.Labels)
            {
                if (viewsProvider.TryGetLabel<IUnifiedProgressiveLabelView>(label.Id, out var labelView) &&
                    labelView.TryGetWidget<IUnifiedProgressiveJackpotView>(out var jackpotView))
                {
                    jackpotView.SetAmount(label.ActualReward);
                }
            }
            
            return Task.CompletedTask;
        }
    }
}
