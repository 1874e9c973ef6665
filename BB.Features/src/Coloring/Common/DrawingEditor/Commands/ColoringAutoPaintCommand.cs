/*
 * Plays an auto-paint sequence by running a given list of revertable commands one after another.
 * An invisible overlay covers the view for the whole run, and the popup's auto-paint animation
 * starts before the first command. After each command the sequence waits a fixed delay timed by
 * the frame pulse. Cancellation stops it between steps, and any commands that already ran stay
 * applied. Reverting starts every command's revert together.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Coloring.Common.DrawingEditor.Views;
using BB.Utils;
using BB.Utils.RevertableCommands;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.Coloring.Common.DrawingEditor.Commands
{
    internal class ColoringAutoPaintCommand : IRevertableCommand
    {
        private readonly IColoringDrawingEditorPopupView _drawingEditorPopupView;
        private readonly IOverlayFactory _overlayFactory;
        private readonly IEnumerable<IRevertableCommand> _commands;
        private readonly float _delayMs;
        private readonly IFramePulse _framePulse;
        private readonly IViewContext _viewContext;

        public ColoringAutoPaintCommand(IColoringDrawingEditorPopupView drawingEditorPopupView, IOverlayFactory overlayFactory,
            IEnumerable<IRevertableCommand> commands, float delayMs, IFramePulse framePulse, IViewContext viewContext)
        {
            _drawingEditorPopupView = drawingEditorPopupView;
            _overlayFactory = overlayFactory;
            _commands = commands;
            _delayMs = delayMs;
            _framePulse = framePulse;
            _viewContext = viewContext;
        }
        
        public async Task ExecuteAsync(System.Threading.CancellationToken cancellationToken)
        {
            // The overlay is disposed on every way out of this block: after the last command, on
            // an early return for cancellation, and when a command throws.
            using (_overlayFactory.Show(_viewContext, OverlaySettings.InvisibleOverlay))
            {
                _drawingEditorPopupView.AnimateAutoPaint();
            
                foreach (var command in _commands)
                {
                    await command.ExecuteAsync(cancellationToken);

                    // This check runs after each await, so a cancelled run does not start the
                    // commands that remain.
                    if (cancellationToken.IsCancellationRequested)
                    {
                        return;
                    }

                    // The delay also follows the last command, so the overlay stays up for one
                    // more delay after the final paint.
                    await MonosyneTimer.WaitSafeAsync(_delayMs, _framePulse, cancellationToken);

                    if (cancellationToken.IsCancellationRequested)
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Every revert starts at once rather than in reverse order, and the returned task
        /// completes when all of them have finished.
        /// </summary>
        public Task RevertAsync(System.Threading.CancellationToken cancellationToken) => Task.WhenAll(_commands.Select(c =>
            c.RevertAsync(cancellationToken)));
    }
}
