/*
 * Drives one player's progress display: a text label and bar showing current against total
 * progress, a set of milestone views kept in a container and looked up by Id, and a round badge.
 * SetProgress and ShowRoundBadge jump straight to a value or state, while the async methods return
 * tasks that end with a state animation or a milestone view's own animation. Each milestone method
 * goes through the dictionary built by SetMilestones, and an id missing from it does nothing.
 * UpdateProgressAsync runs its parts together on the bar's frame pulse and stops when the token is
 * cancelled.
 */
using BB.Features.Pvp.Core.Communication.Models;
using BB.Features.Pvp.Core.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.Utils;
using Monosyne.Actions;
using Parallel = Monosyne.Actions.Parallel;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using static BB.MonosyneExt.Utils.ActionUtils;
using static BB.MonosyneExt.Utils.StateUtils;

namespace BB.Features.Pvp.Lobby.Views
{
    /// <summary>
    /// Personal progress bar, text, milestones and round badge. SetMilestones must run before any
    /// milestone lookup, because _milestones is null until then.
    /// </summary>
    internal class PvpLobbyPersonalProgressComponent : IPvpLobbyPersonalProgressComponent
    {
        private readonly AbstractTextRendererNode _progressText;
        private readonly ProgressBarNode _progressBar;
        /// <summary>
        /// SetMilestones adds the milestone views to this container and removes them from it
        /// directly.
        /// </summary>
        private readonly ContainerNode _milestonesPlaceholder;
        /// <summary>
        /// Besides its own animation, this holder supplies the duration that UpdateProgressAsync
        /// gives to every part.
        /// </summary>
        private readonly IControlComponentHolder _cupStates;
        private readonly IControlComponentHolder _progressStates;
        private readonly AbstractTextRendererNode _roundNumberText;
        private readonly IControlComponentHolder _roundNumberBadgeStates;
        private readonly IControlComponentHolder _progressBarStates;
        /// <summary>
        /// Used only for its "play" state, started alongside the progress update.
        /// </summary>
        private readonly IControlComponentHolder _progressBarSoundStates;

        /// <summary>
        /// Holds the same view objects that are children of the placeholder, which is how the next
        /// SetMilestones call finds the ones to remove.
        /// </summary>
        private IReadOnlyDictionary<int, IPvpProgressMilestoneView> _milestones;

        public PvpLobbyPersonalProgressComponent(ContainerNode rootNode)
        {
            _progressText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("progress_tf");
            _progressBar = rootNode.FindByIdAndVerify<ProgressBarNode>("player_progress");
            _milestonesPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("milestone_ph");
            _cupStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("cup");
            _progressStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("progress_cont");
            _roundNumberText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("round_tf");
            _roundNumberBadgeStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("round_badge");
            _progressBarStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("bar_cont");
            _progressBarSoundStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("bar_increase");
        }

        /// <summary>
        /// Replaces every milestone view. ToDictionary throws on a duplicate Id, and the old views
        /// are removed before the new ones are added.
        /// </summary>
        public void SetMilestones(IReadOnlyList<IPvpProgressMilestoneView> milestones)
        {
            if (!_milestones.IsNullOrEmpty())
            {
                _milestones.ForEach(m => _milestonesPlaceholder.RemoveChild(m.Value));
            }

            // The dictionary is built before any new view is added, so a duplicate Id throws while
            // the placeholder holds none of the new views.
            _milestones = milestones.ToDictionary(milestone => milestone.Id);
            // Views are added in list order, not in dictionary order.
            milestones.ForEach(milestone => _milestonesPlaceholder.AddChild(milestone));
        }

        public void SetProgress(PvpProgressModel progress)
        {
            // Sets the text at once with no animation, unlike UpdateProgressAsync, which counts it
            // up.
            _progressText.SetText(progress.CurrentProgress.ToCommaSeparatedString() + "/" + progress.TotalProgress.ToCommaSeparatedString());
            // The bar range is 0 to TotalProgress, so a TotalProgress of 0 gives an empty range.
            _progressBar.Numeric.SetValues(0, progress.CurrentProgress, progress.TotalProgress);
        }

        public void ShowRoundBadge(int roundNumber)
        {
            _roundNumberText.SetText(roundNumber.ToString());
            // "static_badge" shows the badge at once, while AnimateRoundBadgeAsync plays
            // "show_badge" and returns a task for it.
            _roundNumberBadgeStates.ToState("static_badge");
        }

        /// <summary>
        /// An unknown milestone id is ignored.
        /// </summary>
        public void ShowMilestoneRewardsTooltip(int milestoneId)
        {
            if (_milestones.TryGetValue(milestoneId, out IPvpProgressMilestoneView milestone))
            {
                milestone.ShowRewardsTooltip();
            }
        }

        /// <summary>
        /// An unknown milestone id completes at once with nothing to animate.
        /// </summary>
        public Task CollectArenaKeyAsync(int milestoneId)
        {
            if (!_milestones.TryGetValue(milestoneId, out IPvpProgressMilestoneView milestone))
            {
                return Task.CompletedTask;
            }

            return milestone.CollectArenaKeyAsync();
        }

        public Task CollectRewardsAsync(int milestoneId)
        {
            if (!_milestones.TryGetValue(milestoneId, out IPvpProgressMilestoneView milestone))
            {
                return Task.CompletedTask;
            }

            return milestone.CollectRewardsAsync();
        }

        /// <summary>
        /// All parts share the cup's "update_progress" duration, so the text, bar, cup, container
        /// and sound finish together. The text format fixes the total, for example "350/1,000".
        /// </summary>
        public Task UpdateProgressAsync(int startProgress, int endProgress, int totalProgress, CancellationToken token)
        {
            // Read once before the actions are built, so the text and bar actions get the same
            // length in milliseconds as the state changes.
            float durationMs = _cupStates.FindStateDuration("update_progress"); 
            // The bar is given only endProgress, so it moves from whatever value it already holds,
            // while the text counts from startProgress. The two start points match only if the bar
            // already shows startProgress, as after SetProgress with that value. For example,
            // start 200, end 350 and total 1,000 count the text from "200/1,000" to "350/1,000".
            return ((AbstractAction) new Parallel(
                    new AnimateTextLabelIntValueAction(_progressText, startProgress, endProgress, durationMs,
                        MathHelper.LinearIntInterpolationDelegate, $"{{0}}/{totalProgress.ToCommaSeparatedString()}"),
                    new AnimateProgressBarValueAction(_progressBar, endProgress, durationMs, MathHelper.LinearFloatInterpolationDelegate),
                    _cupStates.GetActionToChangeStateAndWait("update_progress"),
                    _progressStates.GetActionToChangeStateAndWait("update_progress"),
                    _progressBarSoundStates.GetActionToChangeStateAndWait("play")
                    ))
                .StartActionAsync(_progressBar.FramePulse, token);
        }

        public Task AnimateRoundBadgeAsync(int roundNumber)
        {
            // The number is set before the state starts, so the badge already shows it when it
            // appears.
            _roundNumberText.SetText(roundNumber.ToString());
            return _roundNumberBadgeStates.ToStateAsync("show_badge");
        }

        public Task AnimateProgressBarUpdateAsync()
        {
            // Only plays the bar container's state; the bar's value is set by SetProgress or
            // UpdateProgressAsync.
            return _progressBarStates.ToStateAsync("update_bar");
        }

        public Task AnimateMilestoneUpdateAsync(int milestoneId, bool isLastMilestone)
        {
            if (!_milestones.TryGetValue(milestoneId, out IPvpProgressMilestoneView milestone))
            {
                return Task.CompletedTask;
            }

            // isLastMilestone is passed through unchanged; the milestone view decides what it
            // changes.
            return milestone.AnimateUpdateAsync(isLastMilestone);
        }
    }
}
