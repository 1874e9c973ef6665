/*
 * Shows the fog powerup overlay with a countdown. ShowAsync runs one action sequence: it switches
 * the fog states in, then animates a progress bar and a seconds counter in parallel for the given
 * duration, then switches the fog states out and waits for that state to finish. The frame pulse
 * of the fog states node ticks the sequence, and the token can stop it.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne;
using Monosyne.Actions;
using Parallel = Monosyne.Actions.Parallel;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Features.Pvp.Duel.Modules.Powerups.Layout
{
    internal class PvpFogPowerupView : UiControl, IPvpFogPowerupView
    {
        /// <summary>
        /// Every unit label is empty and the format is a bare {0}, so the countdown text is just
        /// the number passed in.
        /// </summary>
        private static readonly TimeFormatter.Settings FogPowerupCountdownFormatSettings =
            new TimeFormatter.Settings(
                hours: TimeFormatter.TimeUnitDescription.Empty,
                minutes: TimeFormatter.TimeUnitDescription.Empty,
                seconds: TimeFormatter.TimeUnitDescription.Empty,
                days: TimeFormatter.TimeUnitDescription.Empty,
                format: "{0}",
                separator: ":",
                allowZeroValue: true
            );
        private readonly ProgressBarNode _progressBar;
        private readonly IControlComponentHolder _fogStates;
        private readonly AbstractTextRendererNode _countdownText;
        private readonly IControlComponentHolder _countdownSoundStates;
        private readonly IFramePulse _framePulse;

        public PvpFogPowerupView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode,
            contentManager)
        {
            _progressBar = rootNode.FindByIdAndVerify<ProgressBarNode>("timer_progress");
            _fogStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("fog_states");
            _countdownText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("timer_tf");
            _countdownSoundStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("countdown_sound");
            // The whole sequence advances on this node's frame pulse, so the countdown moves with
            // the fog states' frames.
            _framePulse = _fogStates.FramePulse;
        }

        public Task ShowAsync(TimeSpan duration, CancellationToken token)
        {
            // The bar's rate argument is 1 / duration in seconds, for example 0.1 for a 10 s fog.
            // The text shows whole seconds rounded up, so 2.3 s left reads 3. The callback given
            // to the text action sets the countdown sound states to play.
            return ActionUtils.StartActionAsync(new Sequence(
                new FuncAction(() => StateUtils.ToState(_fogStates, "show_fog")),
                new Parallel(
                    AnimateCountdownProgressBarValueAction.Create(_progressBar, duration,
                        1 / (float) duration.TotalSeconds),
                    AnimateCountdownTextAction.Create(_countdownText, duration,
                        time => TimeFormatter.ToShortDescriptionString((long) Math.Ceiling(time.TotalSeconds),
                            FogPowerupCountdownFormatSettings),
                        _ => StateUtils.ToState(_countdownSoundStates, "play"))),
                StateUtils.ChangeStateAndWait(_fogStates, "hide_fog")), _framePulse, token);
        }
    }
}
