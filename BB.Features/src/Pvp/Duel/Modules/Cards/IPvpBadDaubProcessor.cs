/*
 * Handles a bad daub on one square component asynchronously; it can be stopped through a
 * cancellation token.
 */
namespace BB.Features.Pvp.Duel.Modules.Cards
{
    using System.Threading;
    using System.Threading.Tasks;

    using BB.Features.Pvp.Duel.Modules.Cards.Views;

    internal interface IPvpBadDaubProcessor
    {
        Task ProcessBadDaubAsync(IPvpSquareComponent squareComponent, CancellationToken token);
    }
}
