/*
 * Declares an internal, awaitable appear step for an adventure minigame view that can be cancelled
 * by token.
 */
using BB.Features.Dice.Adventure.Views;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Dice.Adventure.Animators
{
    internal interface IAdventureBoardAppearAnimator
    {
        Task AppearAsync(IAdventureMinigameView minigameView, CancellationToken token);
    }
}
