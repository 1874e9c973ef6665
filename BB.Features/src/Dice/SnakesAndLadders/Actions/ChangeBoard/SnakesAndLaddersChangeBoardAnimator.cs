/*
 * Moves the meeple from the current board to the next one. First the meeple is reparented into the
 * transition view and the transition starts. Then the old board is cleared and the next board is
 * attached under the next-board placeholder only while the transition finishes. Finally the next
 * board becomes the view's board, and the meeple goes back to its normal placeholder at the new
 * tile.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features.Dice.Common.Views;
using BB.Features.Dice.Common.Views.Components.Tiles;
using BB.Features.Dice.SnakesAndLadders.Views;
using BB.MonosyneExt;
using Core.Utils;
using System;
using System.Threading;
using System.Threading.Tasks;
using Monosyne.Components;
using Monosyne.Scene.V3;

namespace BB.Features.Dice.SnakesAndLadders.Actions.ChangeBoard
{
  internal class SnakesAndLaddersChangeBoardAnimator : ISnakesAndLaddersChangeBoardAnimator
  {
    public async Task AnimateAsync(int currentTileIndex, int nextBoardTileIndex, IViewContext viewContext, IBoardView nextBoardView,
      ISnakesAndLaddersMinigameView view, CancellationToken token)
    {
      view.Meeple.Content.SwapParent(view.MeepleTransition.MeeplePlaceholder);
      // The meeple is placed on its current tile inside the transition placeholder before the
      // transition starts.
      view.UpdateMeeplePosition(currentTileIndex);
      
      await view.StartTransitionActionAsync(token);
      if (token.IsCancellationRequested)
      {
        return;
      }
      view.Board = null;
      using (AddChildModal(view.NextBoardPlaceholder, nextBoardView.Content))
      {
        var tileDirection = nextBoardView.GetTile(nextBoardTileIndex).Direction;
        view.Meeple.SetDirection(tileDirection);

        await view.FinishTransitionAsync(token);
      }

      // If cancelled here, the next board was never assigned to the view, so it is disposed. The
      // using block has already detached it from the placeholder.
      if (token.IsCancellationRequested)
      {
        nextBoardView.Dispose();
        return;
      }
      view.Board = nextBoardView;
      view.SetInitialTransitionState();

      view.Meeple.Content.SwapParent(view.MeeplePlaceholder);
      view.UpdateMeeplePosition(nextBoardTileIndex);
      await view.Dashboard.ShowAsync();
    }

    /// <summary>
    /// Appends child as the node's last child and returns a disposable that removes it again with
    /// the given mode.
    /// </summary>
    private static IDisposable AddChildModal(ContainerNode node, AbstractNode child, ComponentRemoveMode mode = default(ComponentRemoveMode))
    {
      node.AddChildAsLast(child);
      return new Disposable(() => node.RemoveChild(child, mode));
    }
  }
}
