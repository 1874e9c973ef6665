/*
 * Declares the snakes and ladders board change animation. It runs from the current tile index to a
 * tile index on the next board view, within a view context.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using BB.Features.Dice.Common.Views;
using BB.Features.Dice.SnakesAndLadders.Views;
namespace BB.Features.Dice.SnakesAndLadders.Actions.ChangeBoard
{
    internal interface ISnakesAndLaddersChangeBoardAnimator
    {
        Task AnimateAsync(int currentTileIndex, int nextBoardTileIndex, IViewContext viewContext, IBoardView nextBoardView,
            ISnakesAndLaddersMinigameView view, CancellationToken token);
    }
}
