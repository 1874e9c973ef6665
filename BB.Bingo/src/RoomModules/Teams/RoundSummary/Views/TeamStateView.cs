/*
 * Drives the teams round summary scene. It finds its text, state and progress bar nodes by id in
 * the loaded hierarchy, fills them from the round values, and plays scene states when TeamsState
 * asks. Four scene events raised by the animations are re-raised as C# events, which TeamsState
 * awaits to pace its flow. Timing and caps come from the round_summary_config content. The bar's
 * duration scales with the distance moved, and both the counter's steps and the flying-trophy
 * state name are capped.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.RoundSummary.Common;
using BB.Bingo.RoomModules.Teams.RoundSummary.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;
using Math = System.Math;

namespace BB.Bingo.RoomModules.Teams.RoundSummary.Views
{
    internal class TeamStateView : RoundSummaryPartialViewBase, ITeamsStateView
    {
        /// <summary>
        /// Each event starts with an empty handler, so raising it from the scene callbacks never
        /// hits a null delegate, even with no subscriber.
        /// </summary>
        public event Action ProgressbarAnimationStarted= () => { };
        public event Action StartTrophiesAnimation =()=> { };
        public event Action ContinueProgressbarAnimation =()=> { };
        public event Action IncreaseAnimationFinished =()=> { };
        
        private readonly IControlComponentHolder _animationStates;
        private readonly IControlComponentHolder _flyingDynamiteStates;
        private readonly AbstractTextRendererNode _previousTrophiesAmount;
        private readonly AbstractTextRendererNode _currentTrophiesAmount;
        private readonly AbstractTextRendererNode _earnedTeamPoints;
        private readonly AbstractTextRendererNode _earnedTeamTrophies;
        private readonly AbstractTextRendererNode _bingoCount;
        private readonly ControlNode _progressStates;
        private readonly ControlNode _dynamiteAmount;
        private readonly ProgressBarNode _progressBarNode;
        private readonly Config _config;

        public TeamStateView(ContainerNode rootNode,IHierarchicContentManager contentManager) : base(rootNode,contentManager)
        {
            _animationStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("team_summary_states");
            _flyingDynamiteStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("flying_dynamite");
            _previousTrophiesAmount = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("btn_text_previous");
            _currentTrophiesAmount = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("btn_text_final");
            _earnedTeamPoints = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("teams_points_lbl");
            _earnedTeamTrophies = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("dynamite_amount_text");
            _bingoCount = _rootNode.FindByIdAndVerify<AbstractTextRendererNode>("bingo_multiply_lbl");
            _progressStates = _rootNode.FindByIdAndVerify<ControlNode>("progress_states");
            _dynamiteAmount = _rootNode.FindByIdAndVerify<ControlNode>("dynamite_amount");
            _progressBarNode = _rootNode.FindByIdAndVerify<ProgressBarNode>("progressbar");
            // Scene events from the progress and dynamite nodes are forwarded to the matching C#
            // events, which TeamsState listens for between flow steps.
            _progressStates.AddEventHandler("start_progressbar_animation",
                _ => ProgressbarAnimationStarted());
            _dynamiteAmount.AddEventHandler("start_earned_trophies_animation",
                _ => StartTrophiesAnimation());
            _progressStates.AddEventHandler("continue_progressbar_animation",
                _ => ContinueProgressbarAnimation());
            _progressStates.AddEventHandler("increase_animation_finished",
                _ => IncreaseAnimationFinished());
            _config = LoadConfig<Config>("round_summary_config");
        }

        public void Setup(long currentTrophiesCount, long earnedTeamPoints, long earnedTeamTrophies, int bingoCount,
            float progressbarStartValue)
        {
            _bingoCount.SetText(bingoCount.ToString());
            // The previous total is the current total minus this round's trophies. For example,
            // 1,250 now with 50 earned shows 1,200 before and 1,250 after.
            _previousTrophiesAmount.SetText((currentTrophiesCount - earnedTeamTrophies).ToCommaSeparatedString());
            _currentTrophiesAmount.SetText(currentTrophiesCount.ToCommaSeparatedString());
            _earnedTeamPoints.SetText(earnedTeamPoints.ToCommaSeparatedString());
            _progressBarNode.Numeric.Value = progressbarStartValue;
        }

        public void ShowTeamPointsAnimation()
        {
            _animationStates.ToStateAsync("state1");
        }

        public async Task ShowTrophiesCountAnimationAsync(long earnedTeamTrophies, CancellationToken token)
        {
            // changesCount is the smaller of textUpdatesCount and the earned amount, and each step
            // waits a third of the anim state's duration divided by that count. For example,
            // textUpdatesCount 10 with 25 trophies gives steps of 2.5, shown as 2, 5, 8, 10, 12,
            // 15, 18, 20, 22, 25 under Math.Round's round-half-to-even. 3 trophies give 1, 2, 3.
            // TeamsState only calls this when RoundTrophies is above zero.
            var trophiesBlinkAnimationDuration = _dynamiteAmount.FindStateDuration("anim");
            var changesCount = _config.textUpdatesCount < earnedTeamTrophies
                ? _config.textUpdatesCount
                : earnedTeamTrophies;
            var increaseDuration = trophiesBlinkAnimationDuration / 3 / changesCount;
            var offset = (double)earnedTeamTrophies / changesCount;
            _dynamiteAmount.ToState("anim");

            var currentValue = offset;
            _earnedTeamTrophies.SetText(Math.Round(currentValue).ToCommaSeparatedString());

            // The first value is set before the loop, so the loop makes changesCount - 1 more
            // updates and the last one reaches earnedTeamTrophies.
            for (var i = 1; i < changesCount; i++)
            {
                await MonosyneTimer.WaitSafeAsync(increaseDuration, _progressStates.GetFramePulse(), token);
                // On cancellation the label keeps its last shown value.
                if (token.IsCancellationRequested)
                {
                    return;
                }

                currentValue += offset;
                _earnedTeamTrophies.SetText(Math.Round(currentValue).ToCommaSeparatedString());
            }
        }

        /// <summary>
        /// The duration is the distance still to travel times progressbarAnimationDurationMs, so a
        /// full bar takes that config value. For example, moving from 0.2 to 1 with 1000 gives 800.
        /// </summary>
        public Task ShowProgressbarAnimationAsync(float endValue)
        {
            return ActionUtils.StartActionAsync(new AnimateProgressBarValueAction(_progressBarNode, endValue,
                (endValue - _progressBarNode.Numeric.Value) * _config.progressbarAnimationDurationMs, MathHelper.LinearFloatInterpolationDelegate),
                _progressStates.GetFramePulse());
        }

        public Task ShowTrophiesBlinkAnimationAsync()
        {
            return _flyingDynamiteStates.ToStateAsync("blink");
        }

        public void ShowProgressbarScaleAnimation()
        {
            _progressStates.ToState("blink_scale");
        }

        public void ShowFlyingTrophiesAnimation(long trophiesCount)
        {
            // Counts above maxTrophiesAnimationCount use the capped state name. For example, with
            // a cap of 5, 3 trophies play trophies_fly_3 and 7 play trophies_fly_5.
            _flyingDynamiteStates.ToState(trophiesCount <= _config.maxTrophiesAnimationCount
                ? $"trophies_fly_{trophiesCount}"
                : $"trophies_fly_{_config.maxTrophiesAnimationCount}");
        }

        public void SetProgressbarValue(float progress)
        {
            _progressBarNode.Numeric.Value = progress;
        }

        private sealed class Config
        {

            public int maxTrophiesAnimationCount;
            public float progressbarAnimationDurationMs;
            public int textUpdatesCount;
        }
    }
}
