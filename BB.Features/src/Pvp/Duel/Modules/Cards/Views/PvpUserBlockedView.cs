/*
 * Shows the user's blocked overlay with a countdown: it switches the blocking states to "play",
 * then runs a sequence that counts the timer text down from the given blocking time and then
 * changes the blocking states to "hide" and waits for it. The returned task follows that sequence
 * on the blocking states' frame pulse and takes the caller's token.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using BB.Utils;
using ContentSystem.Scenes;
using Monosyne.Actions;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Pvp.Duel.Modules.Cards.Views
{
    /// <summary>
    /// Represents PvpUserBlocked represented as a view.
    /// </summary>
    /// <seealso cref="BB.Assets.UiControl" />
    /// <seealso cref="BB.Features.Pvp.Duel.Modules.Cards.Views.IPvpUserBlockedView" />
    internal class PvpUserBlockedView : UiControl, IPvpUserBlockedView
    {
        /// <summary>
        /// Drives the overlay through "play" and then "hide".
        /// </summary>
        private readonly IControlComponentHolder _blockingStates;
        /// <summary>
        /// Receives the countdown text, formatted with ToShortCountdown(true).
        /// </summary>
        private readonly AbstractTextRendererNode _timerText;
        /// <summary>
        /// Switched to "play" by the countdown action's callback.
        /// </summary>
        private readonly IControlComponentHolder _countdownSoundStates;

        /// <summary>
        /// Initializes a new instance of the <see cref="PvpUserBlockedView"/> class.
        /// </summary>
        /// <param name="rootNode">The root node.</param>
        /// <param name="contentManager">The content manager.</param>
        public PvpUserBlockedView(ContainerNode rootNode, IHierarchicContentManager contentManager)
            : base(rootNode, contentManager)
        {
            _blockingStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("animation_states");
            _timerText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("timer_tf");
            _countdownSoundStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("countdown_sound");
        }

        /// <inheritdoc />
        public Task ShowAsync(TimeSpan blockingTime, CancellationToken token)
        {
            // Set immediately, before the sequence starts, so the overlay appears without waiting
            // a frame.
            _blockingStates.ToState("play");

            // Items run in order: the "hide" state change only begins after the countdown action
            // has finished.
            var sequence = new Sequence
            {
                AnimateCountdownTextAction.Create(_timerText, blockingTime, time => time.ToShortCountdown(true), _ => _countdownSoundStates.ToState("play")),
                _blockingStates.ChangeStateAndWait("hide")
            };

            // Ticks on the blocking states' FramePulse; the token is passed so the sequence can be
            // cancelled.
            return sequence.StartActionAsync(_blockingStates.FramePulse, token);
        }
    }
}
