/*
 * Renders the milestone progress area: a progress bar chosen by the milestone's dish count, the
 * progress number, milestone views in numbered placeholders, and a milestone reward display.
 * SetData must run before any progress animation, because it picks the bar that
 * AnimateProgressBarAsync fills. The animation methods build flows: the sound and bar fill form
 * one group, followed by the number swap. The completion flow also highlights a milestone view
 * during the swap. Views added with AddMilestoneView are kept by position, so the highlight and
 * fly animations can reach them later.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Chef.Popup.SpecialDishStampCard.Models;
using BB.Features.Common.Extension;
using BB.Features.Views.Components;
using Core.Utils;
using Monosyne;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using BB.UI.ModelView;
using BB.Utils;
using Monosyne.Actions;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;
using JetBrains.Annotations;

namespace BB.Features.Chef.Popup.SpecialDishStampCard.Milestones
{
    internal class ChefSpecialDishMilestonesComponent : IChefSpecialDishMilestonesComponent
    {
        /// <summary>
        /// The same node id is also looked up directly for _rewardStates, so the rewards wrapper
        /// and the reward state holder refer to one node.
        /// </summary>
        private const string MilestoneRewardComponentId = "milestone_reward";

        private readonly IControlComponentHolder _progressBarState;
        private readonly TextRendererNode _currentProgressText;
        private readonly Dictionary<int, ProgressBarNode> _progressBars;
        private readonly Dictionary<int, ContainerNode> _milestonePlaceholders;
        private readonly IControlComponentHolder _progressTextStates;
        private readonly IControlComponentHolder _rewardStates;
        private readonly IControlComponentHolder _dishCookingSoundStates;
        private readonly Dictionary<int, IChefSpecialDishMilestoneView> _milestones;
        /// <summary>
        /// Stays null until SetData runs, and every progress animation depends on it.
        /// </summary>
        private ProgressBarNode _currentProgressBar;

        public IRewardsComponent MilestoneRewardComponent { get; }

        public ChefSpecialDishMilestonesComponent([NotNull] ContainerNode rootNode)
        {
            _currentProgressText = rootNode.FindByIdAndVerify<TextRendererNode>("tf_current_progress");
            _progressBarState = rootNode.FindByIdAndVerify<IControlComponentHolder>("milestone_progress");
            _dishCookingSoundStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("sounds");
            _progressBars = rootNode.FindIndexed<ProgressBarNode>("special_pbar_");
            _milestonePlaceholders = rootNode.FindIndexed<ContainerNode>("milestone_ph_");
            _progressTextStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("progress_text");
            _rewardStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("milestone_reward");
            _milestones = new Dictionary<int, IChefSpecialDishMilestoneView>();

            MilestoneRewardComponent = rootNode.FindAndWrapWithRewardsComponent(MilestoneRewardComponentId);
        }

        public void SetData(int currentProgress, [NotNull] ChefSpecialDishMilestoneModel milestone)
        {
            int milestoneAmount = milestone.Amount;
            // A milestone of 5 dishes selects state "count_5" and the bar stored under key 5. An
            // amount with no matching bar throws KeyNotFoundException.
            _progressBarState.ToState($"count_{milestoneAmount}");
            _currentProgressBar = _progressBars[milestoneAmount];

            // The bar range is 0 to the milestone amount, with the current progress as value; for
            // example, 3 cooked of 5 puts the bar at 3 of 5.
            _currentProgressBar.Numeric.SetValues(0, currentProgress, milestone.Amount);
            _currentProgressText.SetText(currentProgress.ToString());
        }

        public void AddMilestoneView(IChefSpecialDishMilestoneView view, int position)
        {
            // A second view at the same position replaces the dictionary entry, so later highlight
            // and fly calls reach only the latest view.
            _milestones[position] = view;
            _milestonePlaceholders[position].AddChild(view);
        }

        public Task PlayProgressBarAnimationAsync(int newProgress, CancellationToken token)
        {
            // Builds two steps: first the sound and the bar fill as one group of tasks, then the
            // change of the number text, all under one cancellation token.
            return new Flow(token)
                .WithTasks(() => new[]
                {
                    PlayProgressSoundAsync(token),
                    AnimateProgressBarAsync(newProgress, token),
                })
                .WithTask(() => ChangeProgressTextAsync(newProgress, token))
                .Run();
        }

        public Task PlayProgressBarCompletionAsync(int newProgress, int milestonePosition, CancellationToken token)
        {
            // Matches the plain progress animation, except that the second group also highlights
            // the view at milestonePosition. That position must already hold a view, or the
            // dictionary lookup throws.
            return new Flow(token, "PlayProgressBarAnimationAsync")
                .WithTasks(() => new[]
                {
                    PlayProgressSoundAsync(token),
                    AnimateProgressBarAsync(newProgress, token),
                })
                .WithTasks(() => new []
                {
                    ChangeProgressTextAsync(newProgress, token),
                    _milestones[milestonePosition].HighlightAsync()
                }).Run();
        }

        /// <summary>
        /// This animates the view registered at this position; a position with no view throws
        /// KeyNotFoundException.
        /// </summary>
        public Task PlayFlyingAnimationAsync(int position)
        {
            return _milestones[position].FlyAsync();
        }

        public Task ShowMilestoneRewardsAsync()
        {
            return _rewardStates.ToStateAsync("fly");
        }

        private Task AnimateProgressBarAsync(int newProgress, CancellationToken token)
        {
            // The fill duration is the length of the "progress_animation" state, so the fill takes
            // as long as the state's animation.
            float animationDuration = _progressBarState.FindStateDuration("progress_animation");

            AnimateProgressBarValueAction AnimateProgressBarValue()
            {
                return new AnimateProgressBarValueAction(
                    _currentProgressBar,
                    newProgress,
                    animationDuration,
                    MathHelper.LinearInterpolation);
            }

            // The action moves the current bar's value to newProgress with linear interpolation.
            // It runs on the bar's frame pulse and can be cancelled through the token.
            return ActionUtils.StartActionAsync(AnimateProgressBarValue(), _currentProgressBar.GetFramePulse(), token);
        }

        private Task PlayProgressSoundAsync(CancellationToken token)
        {
            return _dishCookingSoundStates.ToStateAsync("on_bar_increases", token);
        }

        private Task ChangeProgressTextAsync(int newProgress, CancellationToken token)
        {
            // The number changes only after the "switch_start" state completes and before
            // "switch_end" starts, so the swap happens between the two transitions.
            return new Flow(token)
                .WithTask(() => _progressTextStates.ToStateAsync("switch_start"))
                .WithVoid(() => { _currentProgressText.SetText(newProgress.ToString()); })
                .WithTask(() => _progressTextStates.ToStateAsync("switch_end"))
                .Run();
        }
    }
}
