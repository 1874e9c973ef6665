/*
 * Creates a progress pass controller under a parent controller. The expiration time may be null, a
 * flag says whether to complete the round, and the overlay settings default to null.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;

namespace BB.Features.Shared.Components.ProgressPassComponent.Application.Commands
{
    internal interface ICreateProgressPassControllerCommand
    {
        Task ExecuteAsync(
            ControllerBase parentController,
            DateTime? expirationTime,
            bool shouldCompleteRound,
            IViewContext viewContext,
            CancellationToken token,
            OverlaySettings overlaySettings = null);
    }
}
