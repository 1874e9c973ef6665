/*
 * Blocked-input view, shown asynchronously for a given blocking time and stoppable through a
 * cancellation token.
 */
namespace BB.Features.Pvp.Duel.Modules.Cards.Views
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    using BB.Assets;

    internal interface IPvpUserBlockedView : IContentView
    {
        Task ShowAsync(TimeSpan blockingTime, CancellationToken token);
    }
}
