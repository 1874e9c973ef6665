/*
 * Drives the Pirate progress bar in the round summary, working in percent with the bar's maximum
 * fixed at 100. SetProgress sets bar and label at once. IncreaseAsync runs a flow: it waits for
 * the "increase_progress_starting" event from the "modes" node, animates bar and label together to
 * the target percent, then plays the update state on the parrot and bomb holders in parallel.
 * HighLightAsync plays the root "highlight" state.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.RoundSummary.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using Core.Utils;
using Monosyne;
using Monosyne.Actions;
using Parallel = Monosyne.Actions.Parallel;
using Monosyne.Actions.Interval;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.Bingo.RoomModules.Pirate.RoundSummary.Views
{
    internal class PirateProgressStateView : RoundSummaryPartialViewBase, IPirateProgressStateView
    {
        private const string UpdateProgressState = "update_progress";

        private readonly AbstractTextRendererNode _percentTextNode;
        private readonly IControlComponentHolder _rootStates;

        private readonly ProgressBarNode _progressBar;
        private readonly IControlComponentHolder _parrotStates;
        private readonly IControlComponentHolder _bombStates;

        public PirateProgressStateView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _percentTextNode = _rootNode.FindById<AbstractTextRendererNode>("progress_txt");
            _progressBar = _rootNode.FindById<ProgressBarNode>("bomb_progress");
            _rootStates = _rootNode.FindById<IControlComponentHolder>("modes");
            _parrotStates = _rootNode.FindById<IControlComponentHolder>("parrot");
            _bombStates = _rootNode.FindById<IControlComponentHolder>("bomb");
            _progressBar.Numeric.Max = 100;
            // Forwards the scene's "increase_progress_starting" event to
            // OnProgressIncreasingStart, which IncreaseAsync awaits before animating.
            _rootNode.FindById<ContainerNode>("modes").AddEventHandler("increase_progress_starting", _ => OnProgressIncreasingStart());

        }

        /// <summary>
        /// Starts with an empty delegate, so raising it with no subscribers does nothing instead of
        /// throwing.
        /// </summary>
        private event Action OnProgressIncreasingStart = () => { };
        public void SetProgress(int currentProgressPercentValue)
        {
            _progressBar.Numeric.Value = currentProgressPercentValue;
            _percentTextNode.SetText(currentProgressPercentValue.ToString());
        }

        public Task IncreaseAsync(int endPercentValue, IFramePulse framePulse, CancellationToken cancellationToken)
        {
            // The countdown starts at the "default" state's duration, so the animations below get
            // whatever time is left of that state. E.g. a duration of 1000 with 400 gone when the
            // event fires leaves 600 for both bar and label.
            var gameTimerForDefaultStateEnds = new GameTimer(_rootStates.FindStateDuration("default"),
                framePulse) { Mode = GameTimer.TimerMode.Countdown };
            // Started before the flow waits for the event, so the countdown measures time since
            // this call.
            gameTimerForDefaultStateEnds.Start();
            // Each step is a lambda, so the timer's Left and the bar's current Value are read when
            // that step is created, not when IncreaseAsync is called. The label animates from the
            // bar's value at that moment.
            return new Flow(cancellationToken, $"{nameof(PirateProgressStateView)} : {nameof(IncreaseAsync)}")
                .WithTask(() => TaskUtils.FromEventSafe(e => OnProgressIncreasingStart += e,
                        e => OnProgressIncreasingStart -= e, cancellationToken)
                )
                .WithTask(() => new Parallel(
                            new AnimateProgressBarValueAction(_progressBar, endPercentValue,
                                (int) gameTimerForDefaultStateEnds.Left),
                            new AnimateTextLabelIntValueAction(_percentTextNode, (int) _progressBar.Numeric.Value,
                                endPercentValue, (int) gameTimerForDefaultStateEnds.Left))
                        .StartActionAsync(framePulse, cancellationToken)
                )
                .WithTask(() => new Parallel(
                        _parrotStates.ChangeStateAndWait(UpdateProgressState),
                        _bombStates.ChangeStateAndWait(UpdateProgressState)
                    ).StartActionAsync(framePulse, cancellationToken)
                ).Run();
        }

        /// <summary>
        /// Returns the task of the root holder's "highlight" state, played with the given pulse and
        /// token.
        /// </summary>
        public Task HighLightAsync(IFramePulse framePulse, CancellationToken cancellationToken) =>
            _rootStates.ChangeStateAndWait("highlight").StartActionAsync(framePulse, cancellationToken);
    }
}
