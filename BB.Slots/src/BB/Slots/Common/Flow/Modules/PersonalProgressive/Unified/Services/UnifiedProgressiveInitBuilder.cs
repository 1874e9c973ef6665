/*
 * Brings all unified progressive views to the given state at once, without animation. Quest bars
 * are set to Current/Goal and finish animations to IsFilled. The completion view is toggled
 * without being awaited. Each label's jackpot view and its text node receive the actual reward.
 */
using BB.MonosyneExt;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Data;
using BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Views;
using BB.Slots.Common.Views.Wrappers;
using Core.Utils;

namespace BB.Slots.Common.Flow.Modules.PersonalProgressive.Unified.Services
{
    internal class UnifiedProgressiveInitBuilder : IUnifiedProgressiveInitBuilder
    {
        /// <summary>
        /// Text shown in a label's value node when its actual reward is 0.
        /// </summary>
        private const string DefaultProgressiveRewardText = "Progressive";

        private readonly ISlotDynamicNodeEventDispatcher _dynamicNodeEventDispatcher;

        public UnifiedProgressiveInitBuilder(ISlotDynamicNodeEventDispatcher dynamicNodeEventDispatcher)
        {
            _dynamicNodeEventDispatcher = dynamicNodeEventDispatcher;
        }

        public void Init(IUnifiedProgressiveViewsProvider viewsProvider, UnifiedProgressiveData data)
        {
            foreach (var quest in data.Quests)
            {
                if (viewsProvider.TryGetQuest<IUnifiedProgressiveQuestView>(quest.Tag, out var questView))
                {
                    if (questView.TryGetWidget<IUnifiedProgressiveBarView>(out var barView))
                    {
                        // The float cast keeps fractional progress; Current 1 and Goal 4 give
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
                // Init is synchronous, so the toggle task is started and not awaited.
                completionView.ToggleAsync(data.IsFilled).AvoidUnobserved();
            }

            foreach (var label in data.Labels)
            {
                if (viewsProvider.TryGetLabel<IUnifiedProgressiveLabelView>(label.Id, out var labelView) &&
                    labelView.TryGetWidget<IUnifiedProgressiveJackpotView>(out var jackpotView))
                {
                    jackpotView.SetAmount(label.ActualReward);
                }

                // The node id is built from the label id, so label 3 writes to "tf_label_3_value".
                // This happens even when no label view exists for that id.
                _dynamicNodeEventDispatcher.UpdateText($"tf_label_{label.Id}_value", label.ActualReward != 0 ? label.ActualReward.ToCommaSeparatedString() : DefaultProgressiveRewardText);
            }
        }
    }
}
