/*
 * Drives the final progress bar, the states of its finish icon and the countdown for extra
 * rewards. Every value change of the underlying progress bar node is raised again as
 * ProgressChanged, which lets listeners react while the bar animates. As an ICountdownView, the
 * component receives callbacks from the CountdownBehavior it creates in
 * InitializeExtraRewardsTimer. Each update writes the remaining time as text. When the countdown
 * ends, the text shows zero if the extra rewards were won; otherwise the timer widget changes to
 * an expiring state. Disposing the component disposes the countdown, if one was created.
 */
using System;
using System.Threading.Tasks;
using BB.Features.Common.Extension;
using BB.Features.Utils;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.Bingo.RoomModules.CatchAndFire.MiniGame.Views
{
    internal class CatchAndFireFinalProgressBarComponent : ICatchAndFireFinalProgressBarComponent, ICountdownView
    {
        /// <summary>
        /// Starts with an empty handler, so Invoke needs no null check even when nothing is
        /// subscribed.
        /// </summary>
        public event Action<float> ProgressChanged = _ => { };

        private readonly IFramePulse _framePulse;
        private readonly ProgressBarNode _progressBar;
        private readonly IControlComponentHolder _endProgressBarStates;
        private readonly AbstractTextRendererNode _extraRewardsTimerNode;
        private readonly IControlComponentHolder _extraRewardsTimerStates;
        private readonly IControlComponentHolder _extraRewardsStates;

        private CountdownBehavior _countdownBehavior;
        private bool _isExtraRewardsWon;

        public CatchAndFireFinalProgressBarComponent(AbstractNode node, IFramePulse framePulse)
        {
            _framePulse = framePulse;
            _progressBar = node.FindById<ProgressBarNode>("path_progress_final");
            _endProgressBarStates = node.FindById<IControlComponentHolder>("finish_icon");
            _extraRewardsTimerNode = node.FindById<AbstractTextRendererNode>("info_tf");
            _extraRewardsTimerStates = node.FindById<IControlComponentHolder>("info_widget");
            _extraRewardsStates = node.FindById<IControlComponentHolder>("extra_rewards");
            _progressBar.ValueChange += progress => ProgressChanged.Invoke(progress);
            RewardsComponent = node.FindAndWrapWithRewardsComponent("rewards_states");
        }

        public IRewardsComponent RewardsComponent { get; }

        public void InitializeProgressBar(int minValue, float currentValue, int maxValue)
        {
            // Sets the minimum, current and maximum values of the bar in one call.
            _progressBar.Numeric.SetValues(minValue, currentValue, maxValue);
        }

        public AbstractAction GetAnimatedProgressAction(float progress, int durationMs)
        {
            // Only builds the action; the caller runs it. The bar moves linearly to progress over
            // durationMs, and each step raises ProgressChanged through the forwarding handler.
            return new AnimateProgressBarValueAction(_progressBar, progress, durationMs, MathHelper.LinearFloatInterpolationDelegate);
        }

        public void SetStaticState()
        {
            _endProgressBarStates.ToState("static");
        }

        public void SetActionState()
        {
            _endProgressBarStates.ToState("add_progress_loop");
        }

        public Task SetFinishStateAsync()
        {
            return _endProgressBarStates.ToStateAsync("finish_progress");
        }

        public void InitializeExtraRewardsTimer(DateTime expiration, bool isWon)
        {
            // Stored before the countdown starts, because both the end callback and the fallback
            // below read it.
            _isExtraRewardsWon = isWon;
            _countdownBehavior = new CountdownBehavior(_framePulse, this);
            // When the countdown does not start, the timer goes straight to its final state
            // without the expiring animation.
            if (!_countdownBehavior.Start(expiration))
            {
                SetExtraRewardTimerExpired(isAnimated: false);
            }
        }

        public void HideRewards()
        {
            _extraRewardsStates.ToState("hide");
            // Null-conditional because the timer may never have been set up.
            _countdownBehavior?.Pause();
        }

        public void OnStarted()
        {
        }

        public void OnUpdated(TimeSpan timeSpan)
        {
            SetExtraRewardsTimerText(timeSpan);
        }

        public void OnEnded()
        {
            SetExtraRewardTimerExpired();
        }

        public void Dispose()
        {
            _countdownBehavior.DisposeIfNotNull();
        }

        /// <summary>
        /// isAnimated picks "expiring" when the countdown ends normally and "expired" when it never
        /// started. If the rewards were won, the state is left unchanged and the text shows zero
        /// instead.
        /// </summary>
        private void SetExtraRewardTimerExpired(bool isAnimated = true)
        {
            if (_isExtraRewardsWon)
            {
                SetExtraRewardsTimerText(TimeSpan.FromSeconds(0));
            }
            else
            {
                _extraRewardsTimerStates.ToState(isAnimated ? "expiring" : "expired");
            }
        }

        private void SetExtraRewardsTimerText(TimeSpan timeSpan)
        {
            // Formats the remaining time with the default time formatter settings.
            _extraRewardsTimerNode.SetText(timeSpan.ToMajorAndMinorDescriptionString(TimeFormatter.Settings.Default));
        }
    }
}
