/*
 * Adds an ExecuteAsync overload that accepts dataLoaded where the command expects
 * shouldCompleteRound, and forwards every other argument unchanged, including a null overlay by
 * default.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;

namespace BB.Features.Shared.Components.ProgressPassComponent.Application.Commands
{
    /// <summary>
    /// The blast minigame's call form: shouldCompleteRound as dataLoaded.
    /// </summary>
    internal static class CreateProgressPassControllerCommandExtensions
    {
        /// <summary>
        /// The named argument binds dataLoaded to shouldCompleteRound; the arguments after it keep
        /// their positions.
        /// </summary>
        public static Task ExecuteAsync(this ICreateProgressPassControllerCommand command, ControllerBase parentController,
            DateTime? expirationTime, bool dataLoaded, IViewContext viewContext, CancellationToken token,
            OverlaySettings overlaySettings = null) =>
            command.ExecuteAsync(parentController, expirationTime, shouldCompleteRound: dataLoaded, viewContext, token,
                overlaySettings);
    }
}
