/*
 * Shows the fog powerup for a given duration; it can be stopped through a cancellation token.
 */
namespace BB.Features.Pvp.Duel.Modules.Powerups.Commands
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    using BB.Controllers;

    internal interface IShowFogPowerupCommand
    {
        Task ExecuteAsync(TimeSpan duration, CancellationToken token);
    }
}
