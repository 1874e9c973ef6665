/*
 * Drives the generator widget on a round feature bar through one progress bar and three state
 * holders found by id under a root node: the bar, the generator itself and its limit indicator.
 * Each Show or Hide method moves one holder to a named state. The async variants return the
 * transition task so callers can wait for the animation. FramePulse comes from the bar holder and
 * is what MinionsOverCardView uses to run its movement actions.
 */
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Minions.RoundFeatureBar.Views
{
    internal class MinionsGeneratorComponent : IMinionsGeneratorComponent
    {
        #region Implementation of IMinionsGeneratorComponent

        private readonly IControlComponentHolder _generatorBarStates;
        private readonly IControlComponentHolder _generatorStates;
        private readonly IControlComponentHolder _generatorLimitStates;

        public MinionsGeneratorComponent(AbstractNode root)
        {
            ProgressBar = root.FindByIdAndVerify<ProgressBarNode>("generator_progress");
            _generatorStates = root.FindByIdAndVerify<IControlComponentHolder>("generator");
            _generatorBarStates = root.FindByIdAndVerify<IControlComponentHolder>("generator_bar");
            _generatorLimitStates = root.FindByIdAndVerify<IControlComponentHolder>("generator_limit");
            FramePulse = _generatorBarStates.FramePulse;
        }
        public IFramePulse FramePulse { get; }

        public ProgressBarNode ProgressBar { get; }

        /// <summary>
        /// The lower bound is fixed at zero, so SetProgress(3, 10) shows a bar three tenths full.
        /// </summary>
        public void SetProgress(float value, float maxValue)
        {
            ProgressBar.Numeric.SetValues(0f, value, maxValue);
        }

        public void ShowFastResetBarState()
        {
            _generatorBarStates.ToState("reset");
        }
        
        public void ShowCooldownBarState()
        {
            _generatorBarStates.ToState("cooldown");
        }
        
        public void ShowDefaultBarState()
        {
            _generatorBarStates.ToState("default");
        }

        public Task ShowDelayBarStateAsync()
        {
            // The cast selects the string overload for the null argument; no cancellation token is
            // passed, unlike ShowLimitStateAsync.
            return _generatorBarStates.ToStateAsync("reset_delay", (string)null);
        }

        public Task ShowReleaseGeneratorStateAsync()
        {
            // Targets the generator holder, not the bar holder used by the bar-state methods
            // above.
            return _generatorStates.ToStateAsync("release", (string)null);
        }

        public Task ShowLimitStateAsync(CancellationToken token)
        {
            // The only transition here that can be cancelled; the loop and hiding states below are
            // set without waiting.
            return _generatorLimitStates.ToStateAsync("show", token);
        }
        
        public void ShowLoopLimitState()
        {
            _generatorLimitStates.ToState("loop");
        }
        
        public void HideLimitState()
        {
            _generatorLimitStates.ToState("hiding");
        }
        #endregion
    }
}
