/*
 * Fog powerup view, shown for a given duration, awaited, and cancellable through a token.
 */
namespace BB.Features.Pvp.Duel.Modules.Powerups.Layout
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    using BB.Assets;

    internal interface IPvpFogPowerupView : IContentView
    {
        Task ShowAsync(TimeSpan duration, CancellationToken token);
    }
}
