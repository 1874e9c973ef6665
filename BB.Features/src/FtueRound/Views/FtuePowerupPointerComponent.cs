/*
 * Shows and hides the power-up pointer hand by switching the "powerUpFinger" control between
 * "startHand" and "empty". It also owns a cancellation source that callers reach through the
 * public field and that Dispose releases.
 */
using System;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Features.FtueRound.Views
{
    internal class FtuePowerupPointerComponent : IDisposable
    {
        private readonly AbstractNode _rootNode;
        private readonly IControlComponentHolder _powerupPointer;

        /// <summary>
        /// Exposed as a public field so callers can cancel their delayed actions through it. This
        /// class only disposes it.
        /// </summary>
        public readonly RepeatableCancellationTokenSource DelayedActionsInvokeCts =
            new RepeatableCancellationTokenSource();

        public FtuePowerupPointerComponent(AbstractNode rootNode)
        {
            _rootNode = rootNode;
            _powerupPointer = rootNode.FindByIdAndVerify<IControlComponentHolder>("powerUpFinger");
        }

        public void Show()
        {
            _powerupPointer.ToState("startHand");
        }

        public void Hide()
        {
            _powerupPointer.ToState("empty");
        }

        public void Dispose()
        {
            DelayedActionsInvokeCts.Dispose();
        }
    }
}
