/*
 * Declares an internal async builder for the minigame view; the view arrives inside an
 * IOperationResult, which callers check before use.
 */
using BB.Features.Dice.Adventure.Views;
using Core;
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.Dice.Adventure.Builders
{
    internal interface IAdventureMinigameViewBuilder
    {
        Task<IOperationResult<IAdventureMinigameView>> BuildAsync(
            CancellationToken token);
    }
}
