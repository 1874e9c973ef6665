/*
 * Animates the jackpot amounts of labels flagged IsUpdated that have a view, together with each
 * label's own update animation. All labels run concurrently, and the returned task completes when
 * every one has finished. Labels without a jackpot widget still play their update animation.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Data;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Views;

namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Services
{
    internal class UnifiedProgressiveUpdateBuilder : IUnifiedProgressiveUpdateBuilder
    {
        /// <summary>
        /// Duration handed to AnimateAmountAsync for every jackpot change.
        /// </summary>
        private const int JackpotUpdateTime = 1200;

        public Task UpdateAsync(IUnifiedProgressiveViewsProvider viewsProvider, UnifiedProgressiveData data)
        {
            var tasks = new List<Task>();

            foreach (var label in data.Labels)
            {
                if (label.IsUpdated && viewsProvider.TryGetLabel<IUnifiedProgressiveLabelView>(label.Id, out var labelView))
                {
                    var updateTask = Task.CompletedTask;

                    if (labelView.TryGetWidget<IUnifiedProgressiveJackpotView>(out var jackpotView))
                    {
                        updateTask = jackpotView.AnimateAmountAsync(label.ActualReward, JackpotUpdateTime);
                    }

                    // The amount animation and the label animation run together for each label.
                    tasks.Add(Task.WhenAll(updateTask, labelView.PlayUpdateAsync()));
                }
            }

            return Task.WhenAll(tasks);
        }
    }
}
