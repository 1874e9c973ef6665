/*
 * Plays an on-square animation at a given square index inside the duel layout; it can be cancelled
 * through a token.
 */
namespace BB.Features.Pvp.Duel.Modules.Cards.Views
{
    using System.Threading;
    using System.Threading.Tasks;

    using BB.Features.Pvp.Duel.Layout;

    internal interface IPvpSquaresAnimationsComponent : IPvpDuelComponent
    {
        Task ShowAnimationOnSquareAsync(int index, IPvpOnSquareAnimation animation, CancellationToken token);
    }
}
