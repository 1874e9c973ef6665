/*
 * Plays the advance animation for quests whose progress changed, then updates the shared
 * completion widget. AdvanceAsync starts one UpdateQuestAsync per updated quest that has a view,
 * runs them concurrently, and waits for all of them before toggling the completion view with
 * data.IsFilled. Each quest update animates its bar toward Current/Goal alongside the view's own
 * advance animation, then switches the finish animation. The _isQuestCompletedNow flag lives
 * across calls and across quests, and it decides when the completion sound plays.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Data;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Views;
using BB.Slots.Common.Sounds;

namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Services
{
    internal class UnifiedProgressiveAdvanceBuilder : IUnifiedProgressiveAdvanceBuilder
    {
        /// <summary>
        /// Duration handed to AnimateProgressAsync for every bar fill in this builder.
        /// </summary>
        private const int QuestAdvanceTime = 1000;

        private readonly IMachineSoundModel _soundModel;
        /// <summary>
        /// Set after the completion sound plays and cleared whenever a quest below its goal is
        /// processed. The flag checks run before each method's first await, so they happen in quest
        /// order. With A at 5/5 and B at 3/5, A plays the sound and sets the flag, then B clears
        /// it.
        /// </summary>
        private bool _isQuestCompletedNow;

        public UnifiedProgressiveAdvanceBuilder(IMachineSoundModel soundModel)
        {
            _soundModel = soundModel;
        }

        public async Task AdvanceAsync(IUnifiedProgressiveViewsProvider viewsProvider, UnifiedProgressiveData data)
        {
            var tasks = new List<Task>();

            foreach (var quest in data.Quests)
            {
                // Quests that are not flagged IsUpdated, or that have no view, are skipped, so
                // unchanged quests do not replay their animation.
                if (quest.IsUpdated && viewsProvider.TryGetQuest<IUnifiedProgressiveQuestView>(quest.Tag, out var questView))
                {
                    tasks.Add(UpdateQuestAsync(quest, questView));
                }
            }

            // The completion widget is toggled only after every quest animation has finished.
            await Task.WhenAll(tasks);

            if (viewsProvider.TryGetWidget<IUnifiedProgressiveCompletionView>(out var completionView))
            {
                await completionView.ToggleAsync(data.IsFilled);
            }
        }

        private async Task UpdateQuestAsync(UnifiedProgressiveQuestData quest, IUnifiedProgressiveQuestView view)
        {
            var barTask = Task.CompletedTask;

            if (view.TryGetWidget<IUnifiedProgressiveBarView>(out var barView))
            {
                // The float cast avoids integer division: Current 3 and Goal 4 give 0.75 rather
                // than 0.
                barTask = barView.AnimateProgressAsync((float) quest.Current / quest.Goal, QuestAdvanceTime);
            }

            // A quest at or past its goal plays the sound once until some quest below its goal
            // resets the flag.
            if (quest.Current >= quest.Goal)
            {
                if (!_isQuestCompletedNow)
                {
                    _soundModel.GetCustomSound("progressive_complete").Play(true);
                    _isQuestCompletedNow = true;
                }
            }
            else
            {
                _isQuestCompletedNow = false;
            }

            // The bar fill and the view's advance animation run together, and the finish animation
            // is switched only after both have completed.
            await Task.WhenAll(barTask, view.PlayAdvanceAsync());

            if (view.TryGetWidget<IUnifiedProgressiveFinishView>(out var finishView))
            {
                finishView.ToggleAnimation(quest.IsFilled);
            }
        }
    }
}
